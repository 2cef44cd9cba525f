// The suite's tests (assembly "Tests") read the renderers' axis and selection state.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
