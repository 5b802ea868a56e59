/// <summary>
/// What IProductExample.createProductDesc returns (a product's type key and init extras); no game
/// class implements IProductExample, so it carries no members.
/// </summary>
public class ProductDesc<TypeT, ExtrasT>
{
}
