[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
