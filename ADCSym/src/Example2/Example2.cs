/*
 * Console entry point that creates an ADCBasic, registers the ADCSym symbols on it, and starts
 * polling. On a zero result it waits for Escape, then stops polling. Any exception is printed,
 * followed by a wait for a key.
 */
using System;
using ADCClassLibrary;

namespace Example2
{
    class Example2
    {                
        static void Main(string[] args)
        {
            try
            {
                var mADC = new ADCClassLibrary.ADCBasic();
                ADCSym.ADCSym.AddSymbols(mADC);                    
                // Any nonzero result skips the polling loop and ends the program silently.
                if (mADC.StartDataPolling() == 0)
                {
                    mADC.SetADCPriority(ADCBasic.ADC_Priority.NORMAL);                    
                    mADC.ShowConnection();                        
                    Console.WriteLine("ADC start polling data...");
                    Console.WriteLine("Press <ESC> to stop...");
                    ConsoleKeyInfo consoleKeyInfo;
                    do
                    {
                        consoleKeyInfo = Console.ReadKey();
                    } while (consoleKeyInfo.Key != ConsoleKey.Escape);
                    mADC.StopDataPolling();
                    // Keeps the console open after polling stops.
                    Console.ReadKey();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                Console.ReadKey();
            }
        }
    }
}
