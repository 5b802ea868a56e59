using System;
using System.Collections.Generic;

namespace MVVMUtils
{
	/// <summary>
	/// Holds the factories of one view kind and makes each model with the factory of its runtime
	/// type, or of its nearest base type.
	/// </summary>
	public class PoolViewModelFactoryController<V> : IModelViewFactoryController<V>
	{
		#region title=Publiс interfaces.
		public event Action<V> created;

		public V create(IModel model, object[] args = null)
		{
			for (Type type = model.GetType(); type != null; type = type.BaseType)
			{
				IModelViewFactory<V> factory = this.factories.Find(f => f.modelType == type);
				if (factory == null)
				{
					continue;
				}
				V view = factory.create(model, args);
				if (this.created != null)
				{
					this.created(view);
				}
				return view;
			}
			throw new InvalidOperationException(string.Format("no {0} factory for model {1}", typeof(V).Name, model.GetType().Name));
		}
		#endregion

		#region title=Constructors.
		public PoolViewModelFactoryController(List<IModelViewFactory<V>> factories)
		{
			this.factories = factories;
		}
		#endregion

		private readonly List<IModelViewFactory<V>> factories;
	}
}
