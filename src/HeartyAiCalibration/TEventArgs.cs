/*
 * Event data passing a number in m_num and a string in m_str.
 */
using System;

namespace HeartyAiCalibration
{
    public class TEventArgs : EventArgs
    {
        public int m_num;
        public string m_str;
    }
}
