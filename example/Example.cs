/*
 * Opens the gmsh model file named by the first argument, quad-meshes the surface tags that follow
 * it, and prints one line of name=value pairs per surface report.
 */
#:project ../src/GmshCommon.csproj
using System;
using System.Linq;
using System.Runtime.InteropServices;
using GmshCommon;

gmshInitialize(0, IntPtr.Zero, 0, out _);
gmshOpen(args[0], out _);
foreach (QMorphFaceReport report in QMorph.QuadMeshSurfaces(args.Skip(1).Select(int.Parse).ToArray()))
{
    // Reflection lists every public property of the report, so new report properties are printed
    // without changing this line.
    Console.WriteLine(string.Join(" ", typeof(QMorphFaceReport).GetProperties().Select(property => property.Name + "=" + property.GetValue(report))));
}
gmshFinalize(out _);

[DllImport("gmsh")]
static extern void gmshInitialize(int argc, IntPtr argv, int readConfigFiles, out int ierr);
[DllImport("gmsh")]
static extern void gmshOpen(string fileName, out int ierr);
[DllImport("gmsh")]
static extern void gmshFinalize(out int ierr);
