/*
 * WrapperFactory is a no-argument delegate that returns an IJsonWrapper.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
