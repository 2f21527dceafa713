/*
 * Adjusts one translation value from the current modifier keys, keeps it near ±Utility.BoxSize,
 * and names the six letter keys treated as translation keys. HandleKeys reads the live keyboard
 * state rather than event data and writes the new value and modifier flags back through ref
 * parameters. At a limit it plays the Asterisk system sound instead of stepping.
 */
using System.Media;
using System.Windows.Input;

// ReSharper disable UseObjectOrCollectionInitializer

namespace MengerSpongeClipping
{
    public static class TranslationKeys
    {
        public const Key East = Key.E;
        public const Key West = Key.W;
        public const Key North = Key.N;
        public const Key South = Key.S;
        public const Key Up = Key.U;
        public const Key Down = Key.D;

        /// <summary>
        /// Ctrl picks the fine increment, otherwise the coarse one; Shift reverses direction and
        /// add = false reverses it again, so add with Shift steps down. A step is taken while the
        /// value is strictly inside the limit it moves toward, so it can overshoot by less than one
        /// step: with a coarse step of 0.5 and translate = BoxSize - 0.1, it becomes BoxSize + 0.4.
        /// </summary>
        public static void HandleKeys(double translateIncrementCoarse, double translateIncrementFine, ref double translate,
            ref bool currentCtrl, ref bool currentShift, bool add = true)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // currentCtrl is only ever set to true here; it is not cleared when Ctrl is up.
                currentCtrl = true;
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    currentShift = true;
                    // && binds tighter than ||, so this reads (add && translate > -BoxSize) ||
                    // (!add && translate < BoxSize).
                    if (add && translate > -Utility.BoxSize || !add && translate < Utility.BoxSize)
                    {
                        // Translate Fine
                        if (add)
                            translate = translate - translateIncrementFine;
                        else
                            translate = translate + translateIncrementFine;
                    }
                    else SystemSounds.Asterisk.Play();
                }
                else
                {
                    currentShift = false;
                    if (!add && translate > -Utility.BoxSize || add && translate < Utility.BoxSize)
                    {
                        // Translate Fine
                        if (add)
                            translate = translate + translateIncrementFine;
                        else
                            translate = translate - translateIncrementFine;
                    }
                    else SystemSounds.Asterisk.Play();
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                currentShift = true;
                if (add && translate > -Utility.BoxSize || !add && translate < Utility.BoxSize)
                {
                    // Translate Coarse
                    if (add)
                        translate = translate - translateIncrementCoarse;
                    else
                        translate = translate + translateIncrementCoarse;
                }
                else SystemSounds.Asterisk.Play();
            }
            else
            {
                currentShift = false;
                if (!add && translate > -Utility.BoxSize || add && translate < Utility.BoxSize)
                {
                    // Translate Coarse
                    if (add)
                        translate = translate + translateIncrementCoarse;
                    else
                        translate = translate - translateIncrementCoarse;
                }
                else SystemSounds.Asterisk.Play();
            }
        }

        public static bool IsTranslationKey(Key key)
        {
            return key == East || key == West || key == North
                   || key == South || key == Up || key == Down;
        }
    }
}
