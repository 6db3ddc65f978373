// Stand-in for Prime31's P31RestKit: only imported by the game, so only the namespaces are declared.
namespace P31RestKit { }
namespace P31.P31RestKit { }
