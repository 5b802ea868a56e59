/// <summary>
/// Prototype contract: checks a type key, copies itself, takes extras through init and builds a
/// ProductDesc over the same type and extras parameters.
/// </summary>
public interface IProductExample<ProductT, TypeT, ExtrasT>{
  		bool checkDescType(TypeT key);
    	ProductT copy();
    	void init(ExtrasT extras);
    	ProductDesc<TypeT, ExtrasT> createProductDesc();
}
