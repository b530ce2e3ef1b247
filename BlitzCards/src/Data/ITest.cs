/*
 * Contract with a TestResult event that carries an isCorrect flag and the tested Card, plus
 * Dispose and ShowCorrect.
 */
using System.Windows.Controls;
using BlitzCards.EventHandling;

namespace BlitzCards.Data
{
    public interface ITest
    {
        event TestResultEventHandler TestResult;

        void Dispose();
        void ShowCorrect();
    }
}
