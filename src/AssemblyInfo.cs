using System.Runtime.CompilerServices;

// The server stand-in and the tests speak the protocol with the game's own internal MessageFactory,
// MessageUtil and BufferBite.
[assembly: InternalsVisibleTo("GameServer")]
[assembly: InternalsVisibleTo("Game.Tests")]
