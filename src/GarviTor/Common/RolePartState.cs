/*
 * Lists a role part's state, free or locked, with Unknown last at value 2.
 */
namespace GarviTor.Common
{
    public enum RolePartState
    {
        RPS_Free,
        RPS_Lock,
        Unknown
    }
}
