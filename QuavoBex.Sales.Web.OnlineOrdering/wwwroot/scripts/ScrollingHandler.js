// Keeps the menu's category bar below the sticky header while the page scrolls.
function updateHeaderCategoriesPosition() {
    var header = document.querySelector('.header-inner');
    var categories = document.querySelector('#headerCategories');
    if (header && categories) {
        categories.style.top = header.offsetHeight + 'px';
    }
}
window.addEventListener('scroll', updateHeaderCategoriesPosition);
