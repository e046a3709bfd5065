/*
 * Chooses between hardware and software SSC, as values 0 and 1.
 */
namespace ProgrammerModule
{
    public enum SSCType
    {
        Hardware,
        Software
    }
}
