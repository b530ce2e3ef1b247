/*
 * Two card kinds with explicit values 0 and 1, so General is the default value.
 */
namespace BlitzCards.Data
{
    public enum CardStyle
    {
        General = 0,
        Vocabulary = 1
    }
}
