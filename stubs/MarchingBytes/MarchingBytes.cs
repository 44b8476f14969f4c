// Stand-in for the MarchingBytes object-pool plug-in: MineHUD only names its namespace.
namespace MarchingBytes { }
