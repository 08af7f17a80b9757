/*
 * Categories a classified item can carry; Unkown is the default value zero.
 */
namespace TeldaVik.Utils.Collections
{
    public enum ClassificationType { Unkown, Social, Search, Video, Chat, Collaboration, Communication }
}
