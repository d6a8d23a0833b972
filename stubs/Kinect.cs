// Stand-in for the Kinect plug-in, which can't be had here: src/ names the namespace and calls nothing in it.
namespace Windows.Kinect { }
