/*
 * Creating Game runs the whole session; ReadKey then holds the console open.
 */
using System;

namespace ConsoleApplication2
{
    class Program
    {
        static void Main(string[] args)
        {
            
            new Game();


            Console.ReadKey();


        }
    }
}
