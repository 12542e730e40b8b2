// Draws the scene as a list: one line per object with its values, in its colour.
function render() {
    const list = document.getElementById('scene');
    list.replaceChildren(...[...sceneObjects.values()].map(object => {
        const item = document.createElement('li');
        item.style.color = object.colorHex;
        item.textContent = Object.entries(object)
            .map(([key, value]) => `${key}: ${value !== null && typeof value === 'object' ? `(${value.x}, ${value.y}, ${value.z})` : value}`)
            .join(', ');
        return item;
    }));
}
