// Placeholder for the three.js OrbitControls library, which the plainest viewer page (no 3D engine) does not load.
