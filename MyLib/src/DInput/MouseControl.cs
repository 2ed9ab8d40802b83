/*
 * Polls a DirectInput mouse. Init creates the device for a window, and each GetMouseState call
 * stores the movement state and one byte per button in state and button for callers to read until
 * the next call. When the device cannot be read even after reacquiring, both fields are replaced
 * with empty values rather than left as they were. Dispose releases the device.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;

namespace MyLib.DInput
{
    public class MouseControl
    {
        public Device mouseDev = null;                 // DirectInputデバイスオブジェクト
        public MouseState state;                    // マウスステート構造体格納用
        /// <summary>
        /// One byte per mouse button from MouseState.GetMouseButtons; null until GetMouseState
        /// first runs.
        /// </summary>
        public byte[] button;

        public bool Init(IntPtr ptr)
        {
            try
            {
                mouseDev = new Device(SystemGuid.Mouse);
                mouseDev.SetCooperativeLevel(ptr, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Foreground);  //捕まえるウインドウ、アクセス権
            }
            catch (DirectXException e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString(), "エラー");
                return false;
            }
            //アクセス権を得る
            try
            {
                // A failure is ignored here, because GetMouseState reacquires on its first failed
                // read.
                mouseDev.Acquire();
            }
            catch (DirectXException) { }
            return true;
        }

        /// <summary>
        /// マウス情報を取得
        /// </summary>
        public void GetMouseState()
        {
            try
            {
                //マウス入力情報取得
                this.state = this.mouseDev.CurrentMouseState;
                this.button = state.GetMouseButtons();
            }
            catch (DirectXException)
            {
                try
                {   // 失敗した、再度加入力アクセス権を得て取得を試みる
                    this.mouseDev.Acquire();
                    //ふたたび取得処理
                    this.state = this.mouseDev.CurrentMouseState;
                    this.button = state.GetMouseButtons();
                }
                catch (DirectXException)
                {   // 取得できない間は動きもボタンも無いものとする
                    // A default MouseState and eight zero bytes stand for no movement and no
                    // pressed buttons.
                    this.state = new MouseState();
                    this.button = new byte[8];
                }
            }
        }

        /// <summary>
        /// マウスデバイスオブジェクト解放
        /// </summary>
        public void Dispose()
        {
            if (this.mouseDev != null)
            {
                this.mouseDev.Dispose();
            }
        }
    }
}
