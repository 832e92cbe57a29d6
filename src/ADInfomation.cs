/*
 * Shows the title and content of the ad record for a given type, and opens the notice view when
 * its button is clicked.
 */
using UnityEngine;

public class ADInfomation : MonoBehaviour
{
	public UILabel LabelTitle;
	public UILabel LabelContent;
	public ItemButton NoticeButton;
	void Start () 
	{
		NoticeButton.SetBtnCallback(0,OnNotice);
	}
	
	void OnNotice(int idx)
	{
		ViewNotice viewNotice = UIManager.Instance.GetViewByType(typeof(ViewNotice)) as ViewNotice;
		viewNotice.OpenView(true);
	}
	
	public void FillData(NoticeDataManager.NoticeAdTypeDefine type)
	{
		NoticeADRecord noticeRecord = NoticeDataManager.Instance.GetADRecordByType(type);
		// With no record for the type, both labels keep whatever text they already had.
		if(noticeRecord != null)
		{
			LabelTitle.text = noticeRecord.Title;
			LabelContent.text = noticeRecord.Content;
		}
	}
}
