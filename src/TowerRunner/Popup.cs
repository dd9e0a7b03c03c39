/*
 * Asks a yes-or-no question as an observable. Nothing happens until it is subscribed. Each
 * subscription sets the label, shows the popup and adds Yes and No listeners; a click emits true
 * or false, hides the popup and completes. Disposing the subscription removes both listeners, so a
 * later Ask does not also fire this observer.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TowerRunner
{
    public class Popup : Screen
    {
        public TextMeshProUGUI Label;
        public Button Yes;
        public Button No;

        public IObservable<bool> Ask(string text)
        {
            return Observable.Create<bool>(observer =>
            {
                Label.text = text;
                Show();
                UnityAction OnYes = delegate
                {
                    observer.OnNext(true);
                    Hide();
                    observer.OnCompleted();
                };
                Yes.onClick.AddListener(OnYes);

                UnityAction OnNo = delegate
                {
                    observer.OnNext(false);
                    Hide();
                    observer.OnCompleted();
                };
                No.onClick.AddListener(OnNo);

                return Disposable.Create(() =>
                {
                    No.onClick.RemoveListener(OnNo);
                    Yes.onClick.RemoveListener(OnYes);
                });
            });
        }
    }
}
