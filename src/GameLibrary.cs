// Files import GameLibrary without using anything from it; it stands here empty so the imports
// resolve.
namespace GameLibrary { }
