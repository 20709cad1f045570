/*
 * Holds per-entity options for reading, sending, validating and translating ids. The constructor
 * seeds them from Setting defaults, the two level setters keep levels at zero or above, and Clone
 * gives callers a copy they can change on their own.
 */
using Newtonsoft.Json;
using Obdalin.Serializer;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Apis.Services
{
    public class BaseEntitySetting
    {
        /// <summary>
        /// Each field except reUpdateData is read from Setting when the object is built, so
        /// reUpdateData starts false.
        /// </summary>
        public BaseEntitySetting()
        {
            _isShowId = Setting.DefaultIsShowId;
            _getEntityLevel = Setting.DefaultGetEntityLevel;
            _sendEntityLevel = Setting.DefaultSendEntityLevel;
            _stateGettingObj = Setting.DefaultStateGettingObj;
            _isValidate = Setting.DefaultIsValidate;
            _isTranslateId = Setting.DefaultIsTranslacteId;
        }

        private bool _isShowId;
        public bool IsShowId { get => _isShowId; set => _isShowId = value; }

        private int _getEntityLevel;
        /// <summary>
        /// The setter clamps: -3 or 0 stores 0, while 2 stores 2, so the level is never negative.
        /// </summary>
        public int GetEntityLevel { get
            {
                return _getEntityLevel;
            } 
            set
            {
                if(value > 0)
                {
                    _getEntityLevel = value;
                }
                else
                {
                    _getEntityLevel = 0;
                }
            } }

        private int _sendEntityLevel;
        /// <summary>
        /// Clamped the same way as GetEntityLevel.
        /// </summary>
        public int SendEntityLevel
        {
            get
            {
                return _sendEntityLevel;
            }
            set
            {
                if (value > 0)
                {
                    _sendEntityLevel = value;
                }
                else
                {
                    _sendEntityLevel = 0;
                }
            }
        }

        private ResultState _stateGettingObj;
        public ResultState StateGettingObj { get => _stateGettingObj; set => _stateGettingObj = value; }

        private bool _isValidate;
        public bool IsValidate { get => _isValidate; set => _isValidate = value; }

        private bool _isTranslateId;

        public bool IsTranslacteId { get => _isTranslateId; set => _isTranslateId = value; }
        public bool IsReUpdateData { get => reUpdateData; set => reUpdateData = value; }

        private bool reUpdateData;

        /// <summary>
        /// MemberwiseClone copies each field, so setting a property on the clone leaves this
        /// instance unchanged.
        /// </summary>
        internal BaseEntitySetting Clone() => (BaseEntitySetting)MemberwiseClone();
    }
}
