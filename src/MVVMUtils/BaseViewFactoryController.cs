using System.Collections.Generic;

using ModestTree.Zenject;

namespace MVVMUtils
{
	/// <summary>
	/// Picks a view factory by a key taken from the model-view; no key or an unknown key gives no
	/// view.
	/// </summary>
	public abstract class BaseViewFactoryController<TKey, V> : IViewFactoryController<V>
		where V : class, IView
	{
		#region title=Publiс interfaces.
		public V create(IModelView modelView)
		{
			TKey key = this.getKey(modelView);
			IFactory<V> factory;
			if (key == null || !this.factoryMap.TryGetValue(key, out factory))
			{
				return null;
			}
			V view = factory.Create();
			view._modelView = modelView;
			return view;
		}
		#endregion

		#region title=Constructors.
		protected BaseViewFactoryController(Dictionary<TKey, IFactory<V>> factoryMap)
		{
			this.factoryMap = factoryMap;
		}
		#endregion

		protected abstract TKey getKey(IModelView modelView);

		protected readonly Dictionary<TKey, IFactory<V>> factoryMap;
	}
}
