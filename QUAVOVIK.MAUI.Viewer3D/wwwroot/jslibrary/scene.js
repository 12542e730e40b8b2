// The scene: the objects the app has added, by id.
const sceneObjects = new Map();
