/*
 * Contract with a TestResult event that carries an int result, plus Dispose and ResetFlip.
 */
using System.Windows.Controls;
using BlitzCards.EventHandling;

namespace BlitzCards.Data
{
    public interface ILearn
    {
        event LearnResultEventHandler TestResult;

        void Dispose();
        void ResetFlip();
    }
}
