/// <summary>
/// Row and singleton collection of file paths keyed by int; DeleteFile removes each listed text
/// file.
/// </summary>
public class IndexTableRow
{
    public string m_FilePath;
}

public class IndexTableModel : CollectionSingleton<IndexTableModel, IndexTableRow, int>
{
    protected override int indexerFieldID { get { return 0; } }
    /// <summary>
    /// 删除txt文件
    /// </summary>
    public void DeleteFile()
    {
        // Walks keys 1 through count, so rows are expected to be numbered consecutively from 1.
        for (int i = 1; i <= count; ++i)
        {
            TxtFileHelper.DeleteFile(_informations[i].m_FilePath);
        }
    }
}
