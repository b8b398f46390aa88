/*
 * Declares an empty DressupMatchConfig class with no members.
 */
namespace AvatarProject
{
    public class DressupMatchConfig
    {
      
    }
}
