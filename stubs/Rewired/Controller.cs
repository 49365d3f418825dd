// Stand-in for Rewired's controllers: the keyboard, the mouse and the host's gamepad, whose motors keep their vibration for its duration.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20
    }

    public class Controller
    {
        private readonly ControllerType m_type;

        internal Controller(ControllerType type)
        {
            m_type = type;
        }

        public ControllerType type => m_type;
    }

    public class Joystick : Controller
    {
        private readonly float[] m_levels = new float[2];
        // seconds left for each motor; 0 means until changed
        private readonly float[] m_remaining = new float[2];

        internal Joystick() : base(ControllerType.Joystick)
        {
        }

        public bool supportsVibration => true;

        public int vibrationMotorCount => m_levels.Length;

        // duration 0 keeps the motor going until the next call
        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            if (motorIndex < 0 || motorIndex >= m_levels.Length)
            {
                return;
            }
            m_levels[motorIndex] = UnityEngine.Mathf.Clamp01(motorLevel);
            m_remaining[motorIndex] = duration;
        }

        internal void Advance(float dt)
        {
            for (int i = 0; i < m_levels.Length; i++)
            {
                if (m_remaining[i] > 0f)
                {
                    m_remaining[i] -= dt;
                    if (m_remaining[i] <= 0f)
                    {
                        m_remaining[i] = 0f;
                        m_levels[i] = 0f;
                    }
                }
            }
        }
    }
}
