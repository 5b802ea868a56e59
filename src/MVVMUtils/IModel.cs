namespace MVVMUtils
{
	/// <summary>
	/// Marker of a model: plain settings a view (IModelView) is built from.
	/// </summary>
	public interface IModel
	{
	}
}
