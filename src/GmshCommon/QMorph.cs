/*
 * One-argument QuadMeshSurfaces forwarding the tags to the overload with true and {6, 5}.
 */
namespace GmshCommon
{
    public partial class QMorph
    {
        public static QMorphFaceReport[] QuadMeshSurfaces(int[] surfaceTags)
        {
            return QuadMeshSurfaces(surfaceTags, true, new int[]
            {
                6,
                5,
            });
        }
    }
}
