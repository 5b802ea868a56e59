/// <summary>
/// Description of a product made by IProductExample: its type key and init extras.
/// </summary>
public class ProductDesc<TypeT, ExtrasT>
{
}
