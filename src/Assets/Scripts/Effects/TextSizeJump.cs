/*
 * Makes a UI Text briefly grow and then shrink back to its earlier scale. Jump stores the current
 * local scale, multiplies it by IncreasePercentage and applies the result at once. Update then
 * interpolates from that enlarged scale back to the stored one over JumpTime seconds. IsJumping,
 * Timer and the two stored sizes are shared between the two methods and are cleared once the scale
 * is back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Effects
{
    public class TextSizeJump : MonoBehaviour
    {

        #region fields

        private bool _isJumping;
        private float _timer = 0;
        private Vector3 _originalSize = Vector3.zero;
        private Vector3 _newSize = Vector3.zero;

        #endregion

        #region properties

        public float JumpTime = 1;
        public float IncreasePercentage = 1.5f;

        public Vector3 OriginalSize
        {
            get {
                return _originalSize;
            }
            private set {
                _originalSize = value;
            }
        }

        public Vector3 NewSize
        {
            get
            {
                return _newSize;
            }
            private set
            {
                _newSize = value;
            }
        }

        public bool IsJumping
        {
            get
            {
                return _isJumping;
            }
            set
            {
                _isJumping = value;
            }
        }

        public float Timer
        {
            get
            {
                return _timer;
            }
            private set
            {
                _timer = value;
            }
        }

        #endregion

        #region public mehods

        public void Jump()
        {
            // This effect only works with Text elems.
            Text textComponent = GetComponent<Text>();
            if (textComponent == null)
            {
                return;
            }

            // Only the first call of a jump captures the scale, so calling Jump again mid-jump
            // scales from the stored size instead of compounding the enlarged one.
            if (!IsJumping)
            {
                OriginalSize = textComponent.transform.localScale;
            }

            // For example, an original scale of (1,1,1) with IncreasePercentage 1.5 gives
            // (1.5,1.5,1.5).
            NewSize = OriginalSize * IncreasePercentage;

            textComponent.transform.localScale = NewSize;
            IsJumping = true;
        }

        #endregion

        #region private methods

        private void Update()
        {
            if (!IsJumping)
            {
                return;
            }

            // This effect only works with Text elems.
            Text textComponent = GetComponent<Text>();
            if (textComponent == null)
            {
                return;
            }

            Timer += Time.deltaTime;

            float lerpFactor = Timer / JumpTime;

            // Vector3.Lerp clamps the factor to 0..1, so with JumpTime 1 the scale is 1.25 after
            // half a second.
            Vector3 newSize = Vector3.Lerp(NewSize, OriginalSize, lerpFactor);

            textComponent.transform.localScale = newSize;

            // Because of the clamp, this equality holds once Timer reaches JumpTime, which ends
            // the jump and readies the state for the next Jump.
            if (newSize == OriginalSize)
            {
                IsJumping = false;
                NewSize = Vector3.zero;
                OriginalSize = Vector3.zero;
                Timer = 0;
            }
        }

        #endregion
    }
}
