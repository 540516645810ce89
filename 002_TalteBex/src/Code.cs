// The stage data imports these namespaces of the library; nothing of theirs is used in this game.
namespace TalteBex.Code
{
    static class Namespace
    {
    }
}

namespace TalteBex.Code.Pattern
{
    static class Namespace
    {
    }
}

namespace TalteBex.Code.Score
{
    static class Namespace
    {
    }
}
