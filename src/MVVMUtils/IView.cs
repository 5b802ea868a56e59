namespace MVVMUtils
{
	/// <summary>
	/// A view (skin) attached to a model-view.
	/// </summary>
	public interface IView
	{
		IModelView _modelView { get; set; }
	}
}
