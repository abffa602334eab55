/*
 * Reveals a configured list of settlement-screen objects one after another, and a click finishes
 * the whole reveal at once. Start hides every element. When playOnStart is set, PlaySequence
 * activates each element in list order, fires its onElementShow, triggers its Animator and starts
 * any Typemachine, then waits a fixed delayAfterThis. The coroutine and the skip path share
 * isSequencePlaying and skipRequested. SkipAllAnimations stops the coroutine and forces every
 * element into its final state, reaching number scrollers by method name through reflection.
 * ResetSequence returns to the hidden state so StartSequence can replay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using ResumePlease.Interview;
using GardeRen.Core.Singletons;
public class SettlementManager : MonoBehaviour
{
    [Header("序列配置")]
    [SerializeField] private List<SequenceElement> sequenceElements = new List<SequenceElement>();
    
    [Header("全局设置")]
    [SerializeField] private float startDelay = 1f;
    [SerializeField] private bool playOnStart = true;
    [SerializeField] private bool enableSkip = true;
    
    /// <summary>
    /// Handle of the running PlaySequence, kept so a restart or a skip can stop it.
    /// </summary>
    private Coroutine sequenceCoroutine;
    /// <summary>
    /// Set once per run by SkipAllAnimations and checked by the coroutine and the wait helpers
    /// between steps.
    /// </summary>
    private bool skipRequested = false;
    /// <summary>
    /// True from StartSequence until OnSequenceComplete, including the startDelay wait, so a click
    /// during that wait already skips.
    /// </summary>
    private bool isSequencePlaying = false;
    
    // 序列元素配置
    [System.Serializable]
    public class SequenceElement
    {
        [Header("组件设置")]
        public GameObject targetObject;
        
        [Header("特殊组件设置")]
        public bool isNumberScroller = false;
        /// <summary>
        /// isNumberScroller and isTypewriter are independent. AutoDetectSpecialComponents may set
        /// both, and the skip path then handles both.
        /// </summary>
        public bool isTypewriter = false;
        
        [Header("自定义行为")]
        public UnityEvent onElementShow;
        /// <summary>
        /// Fixed pause before the next element; zero or less still costs one frame.
        /// </summary>
        public float delayAfterThis = 0.5f;
        
        [Header("动画设置")]
        public bool hasAnimation = true;
        /// <summary>
        /// Trigger name passed to Animator.SetTrigger. When animationStateName is empty, it is also
        /// used as the state name on skip.
        /// </summary>
        public string animationTrigger = "Show";
        /// <summary>
        /// State name that WaitForAnimation waits on and that a skip jumps to.
        /// </summary>
        public string animationStateName = "Show";
    }
    
    void Start()
    {
        // Hiding first means a later activation re-runs OnEnable on each element's components.
        HideAllElements();
        
        if (playOnStart)
        {
            StartSequence();
        }
    }
    
    void Update()
    {
        // 检查跳过输入
        if (enableSkip && InputCompat.LeftClickDown() && isSequencePlaying)
        {
            // A skip needs all three: skipping enabled, a left click this frame and a run in
            // progress.
            SkipAllAnimations();
        }
    }
    
    /// <summary>
    /// 开始显示序列
    /// </summary>
    [ContextMenu("开始序列")]
    public void StartSequence()
    {
        // 停止之前的协程
        if (sequenceCoroutine != null)
        {
            // Stopping the old run first keeps two coroutines from activating elements in
            // parallel.
            StopCoroutine(sequenceCoroutine);
        }
        
        // 重置状态
        skipRequested = false;
        isSequencePlaying = true;
        
        // 开始新的序列
        sequenceCoroutine = StartCoroutine(PlaySequence());
    }
    
    /// <summary>
    /// 播放序列协程
    /// </summary>
	private IEnumerator PlaySequence()
	{
	    if (startDelay > 0)
	    {
	        yield return new WaitForSeconds(startDelay);
	    }
	    
	    foreach (SequenceElement element in sequenceElements)
	    {
	        // Exits early once a skip is requested; SkipAllAnimations itself shows the remaining
	        // elements.
	        if (skipRequested)
	            break;
	        
	        // 简单版：设置激活，调用事件，播放动画，不等待完成
	        if (element.targetObject != null)
	        {
	            // The object is activated before the event so handlers see it active. Elements
	            // flagged isNumberScroller get no extra call here; activation alone starts them.
	            element.targetObject.SetActive(true);
	            element.onElementShow?.Invoke();
	            
	            Debug.Log($"显示元素: {element.targetObject.name}");
	            
	            // 播放动画
	            if (element.hasAnimation && !skipRequested)
	            {
	                // Only the element's own Animator is triggered, not one on a child. Without an
	                // Animator, or with an empty trigger, this step does nothing.
	                Animator animator = element.targetObject.GetComponent<Animator>();
	                if (animator != null && !string.IsNullOrEmpty(element.animationTrigger))
	                {
	                    animator.SetTrigger(element.animationTrigger);
	                }
	            }
	            
	            // 数字滚动器：不启动，它内部有自己的逻辑
	            // 打字机：启动但不等待
	            if (element.isTypewriter && !skipRequested)
	            {
	                // Looks on the element first, then in its children. StartTyping is called but
	                // not awaited.
	                Typemachine typewriter = element.targetObject.GetComponent<Typemachine>();
	                if (typewriter == null)
	                {
	                    typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
	                }
	                if (typewriter != null)
	                {
	                    typewriter.StartTyping();
	                }
	            }
	        }
	        
	        // 序列控制权在我们手中：用固定的延迟时间来控制下一个元素的出现时机
	        if (element.delayAfterThis > 0 && !skipRequested)
	        {
	            // Timing comes only from delayAfterThis, not from animation or typing length, so a
	            // long animation can overlap the next element.
	            yield return new WaitForSeconds(element.delayAfterThis);
	        }
	        else
	        {
	            // A zero delay still yields one frame, so consecutive elements appear on separate
	            // frames.
	            yield return null;
	        }
	    }
	    
	    // Reached only when the loop finishes or breaks on the skip flag; a stopped coroutine
	    // never gets here.
	    OnSequenceComplete();
	}
    
    /// <summary>
    /// 显示单个元素
    /// </summary>
    private IEnumerator ShowElement(SequenceElement element)
    {
        // This is the awaiting form of the per-element step. It waits for typing or for the
        // animation to end before applying the delay, and number scrollers return without waiting.
        if (element.targetObject == null)
            yield break;
        
        // 先设置激活状态
        element.targetObject.SetActive(true);
        
        // 调用自定义事件
        element.onElementShow?.Invoke();
        
        if (skipRequested)
            yield break;
        
        // 处理数字滚动器 - 直接跳过
        if (element.isNumberScroller)
        {
            // 数字滚动器自己会控制跳过，我们不需要等待它
            yield break;
        }
        
        // 处理打字机
        if (element.isTypewriter)
        {
            Typemachine typewriter = element.targetObject.GetComponent<Typemachine>();
            if (typewriter == null)
            {
                typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
            }
            
            if (typewriter != null)
            {
                typewriter.StartTyping();
                yield return StartCoroutine(WaitForTypewriter(typewriter));
            }
            // The typewriter path returns here, so delayAfterThis is not applied after typing.
            yield break;
        }
        
        // 处理普通动画
        if (element.hasAnimation)
        {
            Animator animator = element.targetObject.GetComponent<Animator>();
            if (animator != null && !string.IsNullOrEmpty(element.animationTrigger))
            {
                animator.SetTrigger(element.animationTrigger);
                yield return StartCoroutine(WaitForAnimation(animator, element.animationStateName));
            }
            else
            {
                yield return null;
            }
        }
        else
        {
            yield return null;
        }
        
        // 延迟指定时间
        if (element.delayAfterThis > 0 && !skipRequested)
        {
            yield return new WaitForSeconds(element.delayAfterThis);
        }
    }
    
    /// <summary>
    /// 等待打字机完成
    /// </summary>
    private IEnumerator WaitForTypewriter(Typemachine typewriter)
    {
        // Works in two phases: first wait until IsTyping turns true, then wait while it stays
        // true. A skip ends either phase at once.
        if (typewriter == null)
            yield break;
        
        // 等待打字机开始
        yield return new WaitUntil(() => typewriter.IsTyping() || skipRequested);
        
        if (skipRequested)
            yield break;
        
        // 等待打字机完成
        yield return new WaitWhile(() => typewriter.IsTyping() && !skipRequested);
    }
    
    /// <summary>
    /// 等待动画完成
    /// </summary>
    private IEnumerator WaitForAnimation(Animator animator, string stateName)
    {
        // First waits until layer 0 is in stateName (any state if the name is empty), then waits
        // until its normalizedTime reaches 1. A skip ends either wait.
        if (animator == null)
            yield break;
        
        // 等待动画开始
        yield return new WaitUntil(() => {
            if (skipRequested)
                return true;
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            return string.IsNullOrEmpty(stateName) || stateInfo.IsName(stateName) || skipRequested;
        });
        
        if (skipRequested)
            yield break;
        
        // 等待动画完成
        yield return new WaitWhile(() => {
            if (skipRequested)
                return false;
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            return stateInfo.normalizedTime < 1.0f && !skipRequested;
        });
    }
    
    /// <summary>
    /// 跳过所有动画
    /// </summary>
    public void SkipAllAnimations()
    {
        // Ignored when no run is active or a skip already happened, so repeated clicks do nothing.
        if (!isSequencePlaying || skipRequested)
            return;
        
        skipRequested = true;
        Debug.Log("跳过所有动画");
        
        // 停止序列播放
        if (sequenceCoroutine != null)
        {
            // The coroutine is stopped before elements are forced, so it cannot activate or
            // trigger anything afterwards.
            StopCoroutine(sequenceCoroutine);
            sequenceCoroutine = null;
        }
        
        // 让所有元素完成显示
        foreach (SequenceElement element in sequenceElements)
        {
            if (element.targetObject != null)
            {
                // Every element is activated and its onElementShow invoked again, including ones
                // the coroutine already showed, so handlers must tolerate a second call.
                // Activating first lets the components' OnEnable run before the skips below
                // override them.
                element.targetObject.SetActive(true);
                element.onElementShow?.Invoke();
                
                // 跳过动画
                if (element.isNumberScroller)
                {
                    SkipNumberScroller(element.targetObject);
                }
                if (element.isTypewriter)
                {
                    SkipTypewriter(element.targetObject);
                }
                // Covers plain animations only; number scrollers and typewriters are finished by
                // their own skips instead.
                if (element.hasAnimation && !element.isNumberScroller && !element.isTypewriter)
                {
                    // 强制普通动画到最后一帧
                    Animator animator = element.targetObject.GetComponent<Animator>();
                    if (animator != null)
                    {
                        ForceAnimationToFinalState(animator, element);
                    }
                }
            }
        }
        
        // Called directly because the stopped coroutine will never reach its own call.
        OnSequenceComplete();
    }
    
    /// <summary>
    /// 强制动画到最终状态
    /// </summary>
    private void ForceAnimationToFinalState(Animator animator, SequenceElement element)
    {
        if (animator == null)
            return;
        
        // 确定要播放的动画状态
        string stateToPlay = string.IsNullOrEmpty(element.animationStateName) 
            ? element.animationTrigger 
            : element.animationStateName;
        
        // When animationStateName is empty, the trigger name is tried as a state name; if both are
        // empty, nothing is played.
        if (!string.IsNullOrEmpty(stateToPlay))
        {
            // 直接跳转到动画的末尾
            animator.Play(stateToPlay, 0, 1f);
            // Playing at normalized time 1 on layer 0 jumps to the last frame, and Update(0f)
            // applies that pose now without advancing time.
            animator.Update(0f);
        }
        Debug.Log($"强制完成普通动画: {animator.gameObject.name}");
    }
    
    /// <summary>
    /// 跳过打字机
    /// </summary>
    /// <param name="targetObject"></param>
    private void SkipTypewriter(GameObject targetObject)
    {
        Typemachine typewriter = targetObject.GetComponent<Typemachine>();
        if (typewriter == null)
        {
            typewriter = targetObject.GetComponentInChildren<Typemachine>();
        }
        
        // With a Typemachine present, SkipTyping shows its own text and activates its OVER object.
        // The TextMeshProUGUI is then overwritten with the settlement label, read again from
        // InterviewManager.
        if (typewriter != null)
        {
            // 跳过打字机动画
            typewriter.SkipTyping();
            Debug.Log($"跳过打字机效果: {targetObject.name}");
            
            // 直接设置完整文本，避免等待打字机完成
            var textMesh = targetObject.GetComponent<TextMeshProUGUI>();
            if (textMesh == null)
            {
                textMesh = targetObject.GetComponentInChildren<TextMeshProUGUI>();
            }
            
            // 如果是经理评语，直接设置完整文本
            if (textMesh != null)
            {
                // 获取完整文本
	            string fullText =
		            InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
	            if (!string.IsNullOrEmpty(fullText))
	            {
		            textMesh.text = fullText;
		            Debug.Log($"直接设置打字机文本: {fullText}");
                    return;
                }
            }
        }
        else
        {
            // Without a Typemachine, the same label is written straight into the first
            // TextMeshProUGUI found.
            Debug.LogWarning($"未找到打字机组件: {targetObject.name}");
            
            // 如果找不到打字机组件，直接设置文本
            var textMesh = targetObject.GetComponent<TextMeshProUGUI>();
            if (textMesh == null)
            {
                textMesh = targetObject.GetComponentInChildren<TextMeshProUGUI>();
            }
            
            if (textMesh != null)
            {
	            string fullText =
		            InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
	            if (!string.IsNullOrEmpty(fullText))
	            {
		            textMesh.text = fullText;
                    Debug.Log($"备用方案设置文本: {fullText}");
                }
            }
        }
    }
    
    /// <summary>
    /// 跳过数字滚动器
    /// </summary>
    private void SkipNumberScroller(GameObject targetObject)
    {
        // 查找所有组件
        var components = targetObject.GetComponentsInChildren<MonoBehaviour>(true);
        
        // Scans every MonoBehaviour on the object and its children, inactive ones included, and
        // stops at the first that accepts a skip. Each component is tried first for a public
        // SkipToFinalValue(), then for the pair GetTargetValue() and SetValueImmediately(value).
        // Exceptions are logged and the next attempt proceeds.
        foreach (var component in components)
        {
            // Destroyed objects and missing scripts compare equal to null in Unity, so they are
            // passed over.
            if (component == null) continue;
            
            // 尝试 SkipToFinalValue 方法
            try
            {
                var skipMethod = component.GetType().GetMethod("SkipToFinalValue");
                if (skipMethod != null)
                {
                    skipMethod.Invoke(component, null);
                    Debug.Log($"成功跳过: {component.gameObject.name}");
                    return;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"SkipToFinalValue 失败: {e.Message}");
            }
            
            // 尝试 SetValueImmediately 方法
            try
            {
                var setValueMethod = component.GetType().GetMethod("SetValueImmediately");
                var getTargetMethod = component.GetType().GetMethod("GetTargetValue");
                
                if (setValueMethod != null && getTargetMethod != null)
                {
                    var targetValue = getTargetMethod.Invoke(component, null);
                    // The target value is passed back as-is, so SetValueImmediately must accept
                    // the type GetTargetValue returns.
                    setValueMethod.Invoke(component, new object[] { targetValue });
                    Debug.Log($"成功跳过: {component.gameObject.name}");
                    return;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"SetValueImmediately 失败: {e.Message}");
            }
        }
        
        Debug.LogWarning($"未能在 {targetObject.name} 中找到可跳过的数字滚动器");
    }
    
    /// <summary>
    /// 重置序列
    /// </summary>
    [ContextMenu("重置序列")]
    public void ResetSequence()
    {
        // Returns to the pre-run state: the coroutine stopped, the skip cleared and every element
        // hidden, ready for StartSequence.
        if (sequenceCoroutine != null)
        {
            StopCoroutine(sequenceCoroutine);
        }
        
        skipRequested = false;
        isSequencePlaying = false;
        HideAllElements();
    }
    
    /// <summary>
    /// 隐藏所有元素
    /// </summary>
    private void HideAllElements()
    {
        foreach (SequenceElement element in sequenceElements)
        {
            if (element.targetObject != null)
            {
                element.targetObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// 序列完成回调
    /// </summary>
    private void OnSequenceComplete()
    {
        isSequencePlaying = false;
        Debug.Log("所有组件显示序列完成");
    }
    
    /// <summary>
    /// 自动检测组件类型
    /// </summary>
    [ContextMenu("自动检测特殊组件")]
    private void AutoDetectSpecialComponents()
    {
        // Editor helper run from the context menu. Both flags are overwritten from what the
        // element and its children contain, so manual settings are lost.
        foreach (SequenceElement element in sequenceElements)
        {
            if (element.targetObject != null)
            {
                // 检测数字滚动器
                var numberScroller = element.targetObject.GetComponentInChildren<NumberScroller>();
                element.isNumberScroller = numberScroller != null;
                
                if (element.isNumberScroller)
                {
                    Debug.Log($"检测到数字滚动器: {element.targetObject.name}");
                }
                
                // 检测打字机
                var typewriter = element.targetObject.GetComponentInChildren<Typemachine>();
                element.isTypewriter = typewriter != null;
                
                if (element.isTypewriter)
                {
                    Debug.Log($"检测到打字机: {element.targetObject.name}");
                }
            }
        }
    }
}
