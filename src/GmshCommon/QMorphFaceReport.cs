/*
 * Holds per-surface result values as plain properties, each reading and writing only its own
 * private field with no checks or derived values. The three bool properties put MarshalAs U1 on
 * getter returns and setter parameters, so across a native boundary they travel as one-byte values
 * instead of the default four-byte BOOL. Until assigned, numbers read zero, flags false and Reason
 * null.
 */
using System.Runtime.InteropServices;

namespace GmshCommon
{
    public class QMorphFaceReport
    {
        int tag;
        public int Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        bool qmorph;
        public bool QMorph
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return qmorph; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { qmorph = value; }
        }

        /// <summary>
        /// Null by default, so readers of Reason should allow for no value having been assigned.
        /// </summary>
        string reason;
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        int background;
        public int Background
        {
            get { return background; }
            set { background = value; }
        }

        int triangles;
        public int Triangles
        {
            get { return triangles; }
            set { triangles = value; }
        }

        /// <summary>
        /// Each property is set on its own, so Triangles and Quads carry no enforced relation.
        /// </summary>
        int quads;
        public int Quads
        {
            get { return quads; }
            set { quads = value; }
        }

        /// <summary>
        /// Stored as given; nothing here checks it against MaxCondition or any range.
        /// </summary>
        double p95condition;
        public double P95Condition
        {
            get { return p95condition; }
            set { p95condition = value; }
        }

        double maxCondition;
        public double MaxCondition
        {
            get { return maxCondition; }
            set { maxCondition = value; }
        }

        double minAngle;
        public double MinAngle
        {
            get { return minAngle; }
            set { minAngle = value; }
        }

        double maxAngle;
        public double MaxAngle
        {
            get { return maxAngle; }
            set { maxAngle = value; }
        }

        double seconds;
        public double Seconds
        {
            get { return seconds; }
            set { seconds = value; }
        }

        bool periodic;
        public bool Periodic
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return periodic; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { periodic = value; }
        }

        bool singular;
        public bool Singular
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return singular; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { singular = value; }
        }
    }
}
