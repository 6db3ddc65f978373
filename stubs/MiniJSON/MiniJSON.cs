// Stand-in for the MiniJSON library: only imported by the game, so only the namespace is declared.
namespace MiniJSON { }
