using System.Runtime.CompilerServices;

// The tests reach the event map, which only the event chart uses.
[assembly: InternalsVisibleTo("PowerView.Tests")]
