using ModestTree.Zenject;

using UnityEngine;

namespace MVVMUtils
{
	/// <summary>
	/// Makes a ViewT through a Zenject factory (args are passed on) and gives it the model.
	/// </summary>
	public class BaseModelViewFactory<ModelT, ViewT> : IModelViewFactory<ViewT>
		where ModelT : class, IModel
		where ViewT : Component, IModelView
	{
		#region title=Publiс interfaces.
		public System.Type modelType
		{
			get { return typeof(ModelT); }
		}

		public virtual ViewT create(IModel model, object[] args = null)
		{
			ViewT view = this.factory.Create(args ?? new object[0]);
			view.model = model;
			return view;
		}
		#endregion

		#region title=Constructors.
		public BaseModelViewFactory(IFactory<ViewT> factory)
		{
			this.factory = factory;
		}
		#endregion

		protected readonly IFactory<ViewT> factory;
	}
}
