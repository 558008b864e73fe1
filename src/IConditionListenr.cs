/*
 * Implementers take a string parameter and optional init callback, and report a bool result.
 */
using UnityEngine;

//条件判断，在框架里常用于简单blink逻辑处理
//因为想把他们的实现类做基础脚本使用，故写成了接口
public interface IConditionListenr
{
    void StartListen(string param, ListenerInitCallBack initCallBack = null);

    bool FinishResult();
}
