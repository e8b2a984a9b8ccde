// Stands in for the phone: starts the app and takes one action a line from standard input.
using System;
using PhoneHost;

var phone = new Phone(args.Length > 0 ? args[0] : "preferences.json");
Console.WriteLine(phone.Start());

string line;
while (!phone.IsClosed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine();
    Console.WriteLine(phone.Do(line));
}
