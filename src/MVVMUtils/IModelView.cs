namespace MVVMUtils
{
	/// <summary>
	/// An object driven by a model (units, modules, panels, skills...).
	/// </summary>
	public interface IModelView
	{
		IModel model { get; set; }
	}
}
