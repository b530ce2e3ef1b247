/*
 * Delegate signature that passes the sender, an isCorrect flag and the tested Card;
 * ITest.TestResult uses it.
 */
using BlitzCards.Data;

namespace BlitzCards.EventHandling
{
    public delegate void TestResultEventHandler(object sender, bool isCorrect, Card testedCard);    
}
