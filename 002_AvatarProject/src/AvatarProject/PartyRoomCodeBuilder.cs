/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace AvatarProject
{
    public class PartyRoomCodeBuilder
    {
        public PartyRoomCodeBuilder()
        {
        }
    }
}
