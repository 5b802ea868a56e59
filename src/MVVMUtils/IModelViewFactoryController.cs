namespace MVVMUtils
{
	/// <summary>
	/// Makes a view of type V (or a subtype) for any model it knows.
	/// </summary>
	public interface IModelViewFactoryController<V>
	{
		V create(IModel model, object[] args = null);
	}
}
