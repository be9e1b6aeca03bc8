SetFactory("OpenCASCADE");
Rectangle(1) = {0, 0, 0, 2, 1};
Disk(2) = {3.5, 0.5, 0, 0.5};
Cylinder(1) = {5, 0.5, 0, 0, 0, 1, 0.5};
Sphere(2) = {7, 0.5, 0.5, 0.5};
