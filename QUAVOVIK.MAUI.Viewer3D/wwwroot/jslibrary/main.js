// Start: show the (empty) scene.
render();
