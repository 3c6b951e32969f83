/*
 * Static visual effects that run as coroutines started on the manager's Xui_impl. Each step shifts
 * a component's position or rotation a little, and the effect leaves the component where it began.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Welrarel
{
    public class XComponentEffects
    {
        public static void Rotate(XComponent component, float speed)
        {
            component.XuiManager.Xui_impl.StartCoroutine(rotate_(component, speed));
        }

        [Obsolete("Use XComponentEffects.WiggleEffect class instead. In case WiggleEffect class cause flickering use this Method and disable warning")]
        public static void Wiggle(XComponent component)
        {
            component.XuiManager.Xui_impl.StartCoroutine(wiggle_(component));
        }

        private static IEnumerator wiggle_(XComponent component)
        {
            PFloat startX = (component.TransformX);

            // The start position is turned into pixels relative to the parent's total width before
            // it is moved.
            float floatX = startX.getTotalValue(component.Parent.GetTotalWidth());
            // Twenty steps of 10 pixels each: 5 right, 10 left, then 5 right. The component swings
            // to +50, down to -50, and ends back at the start.
            for (int i = 0; i < 20; i++)
            {
                if (i < 5)
                {
                    floatX += 10;
                }
                else if (i < 15)
                {
                    floatX -= 10;
                }
                else
                {
                    floatX += 10;
                }
                component.TransformX.setToPixelFloat(floatX);
                component.Repaint();

                yield return new WaitForSeconds(.005f);
            }
        }
        private static IEnumerator rotate_(XComponent component, float speed)
        {
            // Each rotation keeps its own total, so rotations running at once do not meet.
            float rotation = 0;
            // speed must be positive for this loop to end. With speed 7, each step adds 35, and
            // eleven steps reach 385.
            while (rotation < 360)
            {
                float d = 5 * speed;
                component.RotationAngle += d;
                rotation += d;
                yield return new WaitForSeconds(.01f);
            }
            // Subtracting the total, including any overshoot past 360, returns the angle to where
            // it started.
            component.RotationAngle -= rotation;
        }

        /// <summary>
        /// Logistic curve 1 / (1 + e^-t); for example, sigmoid(0) is 0.5.
        /// </summary>
        public static float sigmoid(float t)
        {
            float exp = 2.7182818f;
            return 1 / (1 + Mathf.Pow(exp, -t));
        }
    }
}
