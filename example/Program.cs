/*
 * Prints the settled start state, then runs one command per input line, settling and printing
 * after each, until input ends or Application.Quit is called.
 */
using System;
using UnityEngine;

Host.Build ();
Host.Settle ();
Console.WriteLine (Host.State ());
string line;
while (!Application.quit && (line = Console.ReadLine ()) != null) {
	try {
		Host.Run (line);
		Host.Settle ();
		Console.WriteLine (Host.State ());
	} catch (Exception e) when (e is ArgumentException || e is FormatException) {
		Console.WriteLine (e.Message + ", skipped");
	}
}
