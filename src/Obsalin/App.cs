using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        /// <summary>
        /// The open forms that translate themselves.
        /// </summary>
        public static List<Form> TranslateForms { get; } = new List<Form>();

        public static void Debug(string message, string type)
        {
            System.Diagnostics.Debug.WriteLine($"{DateTime.Now:HH:mm:ss} [{type}] {message}");
        }
    }

    public class RandomGenerator
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// A random number from min to max, both included.
        /// </summary>
        public int RandomNumber(int min, int max) => Random.Next(min, max + 1);
    }
}
