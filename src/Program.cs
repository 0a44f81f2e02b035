/*
 * Reads the System event log, keeps the newest ProcessorCount entries whose InstanceId is 55,
 * sorts them by the integer in replacement string 1, and writes each entry's replacement string 5
 * to results.txt before opening that file. Any exception prints its message and waits for a key.
 */
using System.Collections.Generic;
using System.Linq;
using CoreTunerX;

namespace ReadEventLogExample
{
    class Program
    {
        static void Main(string[] args)
        {
            System.Diagnostics.EventLog log = new System.Diagnostics.EventLog
            {
                Log = "System"
            };
            int coreCount = System.Environment.ProcessorCount;

            try
            {
                // TakeLast runs before OrderBy, so entries are picked by log order and only then
                // sorted; a non-numeric field throws into the catch below.
                List<System.Diagnostics.EventLogEntry> parsedEventLogItems =
                            log.Entries
                               .Cast<System.Diagnostics.EventLogEntry>()
                               .Where(logEntry => logEntry.InstanceId == 55)
                               .TakeLast(coreCount)
                               .OrderBy(logEntry => System.Convert.ToInt32(logEntry.ReplacementStrings[1]))
                               .ToList();


                // With values 3,3,7,7, odd positions give 3,7 and even positions give 3,7, so only
                // even positions are kept; an odd count yields unequal lengths and no halving.
                if (parsedEventLogItems
                             .Where((x, i) => (i % 2) == 1)
                             .Select(logEntry => System.Convert.ToInt32(logEntry.ReplacementStrings[5]))
                             .SequenceEqual(parsedEventLogItems.Where((x, i) => (i % 2) == 0)
                                                               .Select(logEntry => System.Convert.ToInt32(logEntry.ReplacementStrings[5]))))
                {
                    parsedEventLogItems = parsedEventLogItems.Where((x, i) => (i % 2) == 0).ToList();
                }

                using (System.IO.StreamWriter sw = new System.IO.StreamWriter("results.txt"))
                {
                    for (int i = 0; i < parsedEventLogItems.Count; i++)
                    {
                        // The core number is the position after sorting and halving, not a value
                        // read from the entry.
                        sw.WriteLine($"Core {i} with performance number {parsedEventLogItems[i].ReplacementStrings[5]}");
                    }
                }
                System.Diagnostics.Process.Start("results.txt");
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Error: " + ex.Message);

                System.Console.WriteLine("Press any key...");

                System.Console.ReadKey();
            }
        }
    }
}
