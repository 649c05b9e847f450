<!DOCTYPE html>
<html lang="{$LOGON_LANG$}">
<head><meta charset="utf-8"><title>{ZZLiveBlock} {lnk_DbName}</title></head>
<body>
<table>{{Navigator_Sort}}</table>
<div id="apps"></div>
<table>{{Navigator_List}}</table>
<script>
var oApps = [];
{{Navigator_Data}}
for (var i = 0; i < oApps.length; i++) {
    var oLink = document.createElement("a");
    oLink.href = oApps[i].Fun;
    oLink.innerHTML = "<img src='" + oApps[i].Icon + "'><br>" + oApps[i].Description;
    document.getElementById("apps").appendChild(oLink);
}
</script>
</body>
</html>
