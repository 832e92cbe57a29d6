/*
 * Lets the editor choose a file name in a folder under Resources and write the map there. OnSubmit
 * lists the existing .txt files the same way the open window does, and picking one copies its name
 * into the label. OnSave creates the folder if needed and has a new BuildingMap write to that
 * path, then returns to the main editor view.
 */
using System.IO;
using System.Collections.Generic;

internal class EditorViewSaveWindow : ViewBase 
{
    public UILabel fileName;
    public UILabel filePath;

    public ItemButton btnSave;

    public EditorPanelFileList fileList;

    private string _filePath;
    private string _fileName;

    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();

    protected override void Init()
    {
        base.Init();
        btnSave.SetBtnCallback(0, OnSave);
        filePath.text = "MapData";
    }

    void OnSubmit()
    {
        _datas.Clear();
        // Must run before OnSave, because it is the only place _filePath is set; the label needs
        // at least one character.
        _filePath = UnityEngine.Application.dataPath + "/Resources/" + filePath.text.Substring(0, filePath.text.Length - 1);
        if (Directory.Exists(_filePath))
        {
            var files = Directory.GetFiles(_filePath, "*.txt");
            if (files.Length > 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    var data = new EditorItemListButtonData();
                    data.idx = i;
                    var str = files[i];
                    var idx = str.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                    if (idx < 0)
                    {
                        idx = 0;
                    }
                    data.txt = str.Substring(idx);
                    data.del = OnSelFile;
                    _datas.Add(data);
                }
            }
        }
        fileList.RefreshItemsByData(_datas, false);
    }


    void OnClose(int idx)
    {
        UIManager.Instance.EnterView(typeof(EditorViewInterface));
    }

    void OnSave(int idx)
    {
        _fileName = _filePath + "/" + fileName.text;
        // The folder built by OnSubmit may not exist yet, so it is created here before the write.
        if (!Directory.Exists(_filePath))
        {
            DebugLog.Log(_filePath);
            Directory.CreateDirectory(_filePath);
        }

        var map = new BuildingMap();
        map.Flush2File(_fileName, true);
        UIManager.Instance.EnterView(typeof(EditorViewInterface));
    }

    void OnSelFile(int idx)
    {
        fileName.text = (_datas[idx] as EditorItemListButtonData).txt;
    }
}
