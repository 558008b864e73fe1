/*
 * Declares a callback that receives a PoolableObject and returns nothing.
 */
namespace HTMLEngine
{
	internal delegate void ObjectPoolHandler( PoolableObject obj );
}
