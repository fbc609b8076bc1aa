/*
 * Polls ten joystick buttons through a native library on a DispatcherTimer and turns changes into
 * OnButtonDown and OnButtonUp events. Start must run before isUsing or Stop, since it creates the
 * timer. Each tick reads every button, compares it with ButtonState and raises an event only for
 * buttons whose reading changed, passing the zero-based index in m_num and a null sender.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace HeartyAiCalibration
{
    public class JoyStick
    {
        [DllImport("t_joy_dll.dll")]
        protected static extern bool InitJoyStick();

        [DllImport("t_joy_dll.dll")]
        protected static extern long GetJoyStickKey(short num);

        private DispatcherTimer Timer;

        public event TEventHandler OnButtonUp;
        public event TEventHandler OnButtonDown;

        private int[] ButtonState = new int[10];	//0の時はなし　−１の時押している　被らないように最初に０クリアしておく


        public JoyStick() { }

        public bool Init()
        {
            if (!InitJoyStick()) return false;

            return true;
        }

        public bool isUsing()
        {
            return Timer.IsEnabled;
        }

        public bool Start()
        {
            if (!InitJoyStick()) return false;

            for (int i = 0; i < 10; i++)
            {
                // Clearing to 0 means a button already held at Start raises OnButtonDown on the
                // first tick.
                ButtonState[i] = 0;
            }

            Timer = new DispatcherTimer();
            Timer.Interval = new TimeSpan(100);
            Timer.Tick += Timer_Tick;
            Timer.Start();

            return true;
        }

        public void Stop()
        {
            Timer.Stop();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            //キーを取得
            int[] w = new int[10];
            for (short i = 0; i < 10; i++)
            {
                // The native call numbers buttons from 1, so index i reads button i + 1.
                w[i] = (int) GetJoyStickKey((short)(i + 1));
            }

            for (short i = 0; i < 10; i++)
            {
                TEventArgs args = new TEventArgs();
                if (ButtonState[i] != w[i])
                {
                    args.m_num = i;
                    // Any non-zero reading counts as pressed; e.g. 0 to -1 raises Down, -1 back to
                    // 0 raises Up, and a change between two non-zero readings also raises Down.
                    if (w[i] == 0)
                    {
                        if (OnButtonUp != null)
                        {
                            OnButtonUp(null, args);
                        }
                    }
                    else
                    {
                        if (OnButtonDown != null)
                        {
                            OnButtonDown(null, args);
                        }
                    }
                    ButtonState[i] = w[i];
                }
            }
        }



    }
}
