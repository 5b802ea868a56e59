namespace MVVMUtils
{
	/// <summary>
	/// Makes the view of a model-view; may return null when the model-view has no view.
	/// </summary>
	public interface IViewFactoryController<V>
	{
		V create(IModelView modelView);
	}
}
