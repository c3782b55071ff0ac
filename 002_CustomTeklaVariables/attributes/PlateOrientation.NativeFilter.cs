// Names of the contour plates whose orientation CUSTOM.CPORIENTATION reports, one per line.
PLATE
