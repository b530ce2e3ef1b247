/*
 * Delegate signature that passes the sender and an int test type.
 */
namespace BlitzCards.EventHandling
{
    public delegate void TrainingEventHandler(object sender, int testType);
}
