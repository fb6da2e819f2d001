using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PowerView.Tests")]
[assembly: InternalsVisibleTo("LcdSimulator")]
