// Stand-in for the Tekla Structures API (not the real product): an object's identity in the in-memory model.
using System;

namespace Tekla.Structures
{
    public class Identifier
    {
        public int ID;
        public Guid GUID;

        public Identifier()
        {
        }

        public Identifier(int id)
        {
            ID = id;
        }

        public Identifier(Guid guid)
        {
            GUID = guid;
        }

        public Identifier(string guid)
        {
            GUID = new Guid(guid);
        }

        public override bool Equals(object obj)
        {
            Identifier other = obj as Identifier;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
