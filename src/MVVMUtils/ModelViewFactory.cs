using ModestTree.Zenject;

using UnityEngine;

namespace MVVMUtils
{
	/// <summary>
	/// The plain model-view factory, for modules that need nothing beyond their model.
	/// </summary>
	public class ModelViewFactory<ModelT, ViewT> : BaseModelViewFactory<ModelT, ViewT>
		where ModelT : class, IModel
		where ViewT : Component, IModelView
	{
		public ModelViewFactory(IFactory<ViewT> factory) : base(factory)
		{
		}
	}
}
