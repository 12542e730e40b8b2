// Placeholder for the three.js library, which the plainest viewer page (no 3D engine) does not load.
