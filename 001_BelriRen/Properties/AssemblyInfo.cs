using System.Runtime.CompilerServices;

// The tests construct the program's internal classes (PartManager, PartRecord, ...).
[assembly: InternalsVisibleTo("Apps.Tests")]
