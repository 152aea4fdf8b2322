/*
 * Declares two plain value types: Nodes holds a 2D point as float x and y, and Triangle holds
 * three int fields, nodeA, nodeB and nodeC.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace _3DNet
{
    //==============================================================
    public struct Nodes
    //==============================================================
    {
        public float x;
        public float y;
    }

    //==============================================================
    public struct Triangle
    //==============================================================
    {
        public int nodeA;
        public int nodeB;
        public int nodeC;
    }

}
