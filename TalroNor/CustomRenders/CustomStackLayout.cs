/*
 * StackLayout exposing a public OnDrawing delegate field, whose handlers receive a callback taking
 * a byte array.
 */
using System;
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class CustomStackLayout : StackLayout
    {
        public DrawImageHandler OnDrawing;
        public delegate void DrawImageHandler(Action<byte[]> action);
    }
}
