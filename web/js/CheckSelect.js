// 列表的批量操作：没有勾选任何行（id 含 chkSel 的复选框）时提示 noneMsg 并取消；否则以 confirmMsg 询问。
// 不带参数时为删除的提示。
function CheckSelect(noneMsg, confirmMsg) {
    var inputs = document.getElementsByTagName("input");
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == "checkbox" && inputs[i].id.indexOf("chkSel") >= 0 && inputs[i].checked) {
            return confirm(confirmMsg || "您确定要删除所选项吗？");
        }
    }
    alert(noneMsg || "请选择您要删除的项！");
    return false;
}
