namespace MVVMUtils
{
	/// <summary>
	/// Makes views of type V for one model type.
	/// </summary>
	public interface IModelViewFactory<V>
	{
		System.Type modelType { get; }

		V create(IModel model, object[] args = null);
	}
}
