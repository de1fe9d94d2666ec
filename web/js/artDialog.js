// Stand-in for artDialog (the dialog script the pages call: art.dialog({...}, ok), art.dialog.close(),
// art.dialog({id:'x'}).close()). The content is shown with alert(), then the ok callback runs;
// a dialog that is closed from inside (the page opened as a pop-up window) closes its window.
var art = {
    dialog: function (options, ok) {
        if (options && options.content) {
            alert(String(options.content).replace(/<[^>]*>/g, ""));
            if (typeof ok == "function") ok();
        }
        return { close: art.dialog.close };
    }
};
art.dialog.close = function () {
    if (window.opener) window.close();
};
