// Stand-in for the Beebyte obfuscator's attributes (Beebyte.Obfuscator): [SkipRename] keeps a name out of the
// obfuscator's renaming; nothing is obfuscated here, so it only marks the method.
using System;

namespace Beebyte.Obfuscator
{
    public class SkipRename : Attribute
    {
    }
}
