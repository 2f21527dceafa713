using System.Windows.Input;

namespace MengerSpongeClipping
{
    /// <summary>
    /// X, Y and Z rotate about the piece's own axes; Shift reverses the direction and Ctrl+Z
    /// undoes.
    /// </summary>
    public static class RotationKeys
    {
        public const Key XrotateKey = Key.X;  // Changed because the Console was not picking up the letter X as shift-x
        public const Key YrotateKey = Key.Y;
        public const Key ZrotateKey = Key.Z;

        // Increment/decrement the rotate angle up to or down to 360 and then wrap around.
        public static void HandleKeys(double rotateIncrement, ref double rotate, ref bool currentCtrl, ref bool currentShift)
        {
            // currentCtrl is only ever set to true here and never cleared, so the caller must
            // reset it.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                currentCtrl = true;
            }
  
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                currentShift = true;
                rotate -= rotateIncrement;
            }
            else
            {
                currentShift = false;
                rotate += rotateIncrement;
            }
            // Holds the running angle within -360 to 360 whatever the number of key presses.
            rotate = rotate.TrigClamp(-360, 360); 
        }

        public static bool IsRotationKey(Key key)
        {
            return key == XrotateKey || key == YrotateKey || key == ZrotateKey;
        }
    }
}
