// Stand-in for the maker's libraries that src/ imports but does not use: their namespaces only.
namespace GGDefine { }
namespace GG.Serialization { }
namespace ProtoSerializer { }
