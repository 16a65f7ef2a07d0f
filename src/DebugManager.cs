using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DebugManager : MonoBehaviour //class for debug-work
{
    //define a singleton--start
    public static DebugManager instance;
    //define a singleton--end
    public bool DebugMode=false;

    int MaxLines=100;
    int MinLines=1;
    int debugLines=8;  //line number in one page
    
    int curStartNo=0;

    bool bStopped=false;

    Text debugText;
    Scrollbar scroll1;
    Scrollbar scroll2;

    List<string> debugList = new List<string>();  //use to stor lines

    void Awake()
    {     
        // Child order matters: child 0 holds the text, child 1 the position scrollbar and child 2
        // the lines-per-page scrollbar.
        debugText=transform.GetChild(0).GetComponent<Text>();
        scroll1=transform.GetChild(1).GetComponent<Scrollbar>();
        scroll2=transform.GetChild(2).GetComponent<Scrollbar>();

        //set singleton--start
        instance = this;
        //set singleton--end
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()//listen Log messages
    {
        // Only one log callback is held, so this replaces any other, and OnDisable clears it.
        Application.RegisterLogCallback(HandleLog);
    }

    void HandleLog(string logString, string stackTrace, LogType type)//L_Log message listener
    {
        report("Log:>>>" + logString);
        report("Trace:>>>" + stackTrace);
    }
    
    void OnDisable()//stop listening
    {
        Application.RegisterLogCallback(null);
    }

    // Update is called once per frame
    void Update()
    {
        // The panel hides its children, not itself, so that Update keeps running and DebugMode can
        // show it again.
        if (!DebugMode)
        {
            if(debugText.gameObject.activeSelf)
            {
                for(int i=0;i<transform.childCount;i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }else{
            if(!debugText.gameObject.activeSelf)
            {
                for(int i=0;i<transform.childCount;i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        
    }

    //use to show log message in Log panel
    public void report(string content)
    {
        if (!DebugMode) {
            return;
        }

        // While paused, incoming lines are dropped, not queued.
        if(bStopped)
        {
            return;
        }

        debugList.Add(content);

        debugText.text=string.Empty;
        // Show the newest lines. For example, 20 lines with 8 per page starts at index 12.
        int temp=debugList.Count-debugLines;
        if(temp<0)
        {
            temp=0;
        }

        curStartNo=temp;
        for(int i=temp;i<debugList.Count;i++)
        {
            debugText.text+=(debugList[i]+"\n");
        }

    }

    public void OnBtxPrevClick()
    {
        debugText.text=string.Empty;
        int temp=curStartNo-debugLines;
        if(temp<0)
        {
            temp=0;
        }
        curStartNo=temp;
        
        // The end index is inclusive, so the loop shows debugLines lines from start. On an empty
        // list, end becomes -1 and nothing is shown.
        int end=temp+debugLines-1; 
        if(end>(debugList.Count-1))
        {
            end=debugList.Count-1;
        }

        for(int i=temp;i<=end;i++)
        {
            debugText.text+=(debugList[i]+"\n");
        }
    }

    public void OnBtnNextClick()
    {
        debugText.text=string.Empty;
        int temp=curStartNo+debugLines;
        if(temp<0)
        {
            temp=0;
        }
        if(temp>(debugList.Count-1))
        {
            temp=debugList.Count-1;
        }
        // This second clamp covers an empty list, where Count-1 is -1.
        if(temp<0)
        {
            temp=0;
        }

        curStartNo=temp;
        
        int end=temp+debugLines-1;
        if(end>(debugList.Count-1))
        {
            end=debugList.Count-1;
        }

        for(int i=temp;i<=end;i++)
        {
            debugText.text+=(debugList[i]+"\n");
        }
    }

    public void OnBtnStopClick()
    {
        bStopped=!bStopped;
    }

    //slide scroll1------start
    public void OnScroll1Changed()
    {
        // This is negative when the list is shorter than a page, and the bounds check below skips
        // those indexes. For example, 108 lines, 8 per page and value 0.5 give start 50.
        float dbCount=debugList.Count-debugLines;
        
        curStartNo=(int)(dbCount*scroll1.value);
        debugText.text=string.Empty;
        for(int i=curStartNo;i<(curStartNo+debugLines);i++)
        {
            if(i<debugList.Count && i>=0)
            {
                debugText.text+=(debugList[i]+"\n");    
            }
            
        }
    }
    //slid scroll1------end

    //slid scroll2------start
    public void OnScroll2Changed()
    {
        float n=MaxLines;
        float m=MinLines;

        // Maps 0..1 onto MinLines..MaxLines and truncates, so 0.5 gives 50.
        debugLines=(int)(m+(n-m)*scroll2.value);
        debugText.text=string.Empty;
        for(int i=curStartNo;i<(curStartNo+debugLines);i++)
        {
            if(i<debugList.Count && i>=0)
            {
                debugText.text+=(debugList[i]+"\n");    
            }   
        }

    }
    //slid scroll2------end

    
   
}
