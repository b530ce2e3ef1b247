/*
 * Delegate signature that passes the sender and an int result; ILearn.TestResult uses it.
 */
using BlitzCards.Data;

namespace BlitzCards.EventHandling
{
    public delegate void LearnResultEventHandler(object sender, int learnResult);    
}
