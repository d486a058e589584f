/*
 * Panel module with empty open and close hooks.
 */
using IcecreamView;
using UnityEngine;
using Views;

namespace Views
{
    public class SignInPanel : IC_AbstractModule
    { 
        public override void OnOpenView(IC_ViewData parameters)
        {

        }

        public override void OnCloseView()
        {

        }
    }
}
