// Stand-in for Anti-Cheat Toolkit's ObscuredInt and ObscuredCheatingDetector: the value is kept
// encrypted with a key in memory beside a plain decoy; a decoy changed behind the value's back
// (as a memory editor would) is reported to the detector.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static readonly Random keys = new Random();

        int key;
        int hidden;
        int decoy;

        ObscuredInt(int value)
        {
            key = keys.Next();
            hidden = value ^ key;
            decoy = value;
        }

        int Decrypt()
        {
            int value = hidden ^ key;
            if (value != decoy)
            {
                Detectors.ObscuredCheatingDetector.Detected();
            }
            return value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Decrypt();
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return value.Decrypt() + 1;
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return value.Decrypt() - 1;
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action callback;

        public static void StartDetection(Action detectionCallback)
        {
            callback = detectionCallback;
        }

        internal static void Detected()
        {
            Action call = callback;
            callback = null;
            call?.Invoke();
        }
    }
}
