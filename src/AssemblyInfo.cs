using System.Runtime.CompilerServices;

// The host (example/Host) builds the scenes from the game's internal classes; the server stand-in and the tests speak the protocol with the game's own internal MessageFactory,
// MessageUtil and BufferBite.
[assembly: InternalsVisibleTo("GameServer")]
[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]
