/*
 * Wraps a DirectInput keyboard for polling. Init creates the device for a window handle,
 * GetKeyState takes one snapshot into state, and KeyCheck answers from that snapshot. KeyCheck
 * therefore reflects only the most recent GetKeyState call, and Dispose releases the device.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;

namespace MyLib.DInput
{
    public class KeyControl
    {
        public Device keyDev = null;                // DirectInputデバイスオブジェクト
        public KeyboardState state;                 // キーバッファ格納用

        public bool Init(IntPtr ptr)
        {
            try
            {
                keyDev = new Device(SystemGuid.Keyboard);
                // Non-exclusive foreground access shares the keyboard with other programs and
                // drops access while the window is in the background; GetKeyState reacquires it.
                keyDev.SetCooperativeLevel(ptr, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Foreground);
            }
            catch (DirectXException e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString(), "エラー");
                return false;
            }
            //アクセス権を得る
            try
            {
                // A failed acquire here is ignored and Init still returns true, because
                // GetKeyState retries the acquire on its first failed read.
                keyDev.Acquire();
            }
            catch (DirectXException) { }
            return true;
        }

        /// <summary>
        /// キー情報を取得
        /// </summary>
        public void GetKeyState()
        {
            try
            {
                //キー入力情報
                state = keyDev.GetCurrentKeyboardState();
            }
            catch (DirectXException)
            {
                try
                {   // 失敗した、再度加入力アクセス権を得て取得を試みる
                    keyDev.Acquire();
                    //ふたたび取得処理
                    state = keyDev.GetCurrentKeyboardState();
                }
                catch (DirectXException)
                {   // 取得できない間はどのキーも押されていないものとする
                    // With a null state, KeyCheck reports every key as released.
                    state = null;
                }
            }
        }

        public bool KeyCheck(Key keycode)
        {
            if (state != null && state[keycode] == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// キーボードデバイスオブジェクト解放
        /// </summary>
        public void Dispose()
        {
            if (keyDev != null)
            {
                keyDev.Dispose();
            }
        }
    }
}
