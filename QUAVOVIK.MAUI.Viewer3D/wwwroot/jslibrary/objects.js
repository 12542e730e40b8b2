// The functions the app calls (QUAVOVIK.MAUI.Viewer3D SceneLogic, through EvaluateJavaScriptAsync).
function putObject(object) {
    sceneObjects.set(object.id, object);
    render();
}

function addRectangle3D(id, length, width, depth, position, colorHex, opacity) {
    putObject({ type: 'Rectangle', id, length, width, depth, position, colorHex, opacity });
}

function addBeam3D(id, fieldShape, fieldSize, height, radarDetection, colorHex) {
    putObject({ type: 'Beam', id, fieldShape, fieldSize, height, radarDetection, colorHex });
}

function addCircle3D(id, radius, thickness, position, colorHex, opacity) {
    putObject({ type: 'Circle', id, radius, thickness, position, colorHex, opacity });
}

function addSphere3D(id, radius, position, colorHex, opacity) {
    putObject({ type: 'Sphere', id, radius, position, colorHex, opacity });
}

function removeObjectById(id) {
    sceneObjects.delete(id);
    render();
}

// changes: { colorHex, position, and length, width, depth for a rectangle or fieldSize, fieldShape, radarDetection for a beam }
function modifyObjectById(id, changes) {
    const object = sceneObjects.get(id);
    if (object)
        putObject(Object.assign(object, changes));
}

function clearAll3DObjects() {
    sceneObjects.clear();
    render();
}
