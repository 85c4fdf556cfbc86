// imported by Task.cs; holds no type
namespace com.torrimex.rte.utils { }
