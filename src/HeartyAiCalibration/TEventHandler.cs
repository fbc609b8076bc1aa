/*
 * Delegate type for event handlers that take a sender and a TEventArgs.
 */
namespace HeartyAiCalibration
{
    public delegate void TEventHandler(object sender, TEventArgs e);
}
