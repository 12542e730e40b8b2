// Camera of the viewer: the plainest viewer page (a list, no 3D engine) has none. Copied with the page all the same.
