/*
 * Holds ad placement settings as plain serializable data: each placement config carries its
 * switches and an ordered list of network keys, and each key reports its network from an integer
 * code.
 */
using System;

namespace DraviVik
{
    [Serializable]
    public class AdPositionConfig
    {
        public int enable;
        public int style;
        public int load_type;
        /// <summary>
        /// 广告位展示时间间隔
        /// </summary>
        public int display_interval;
        /// <summary>
        /// 平台次序列表
        /// </summary>
        public AdKeyConfig[] ads;
    }

    [Serializable]
    public class AdKeyConfig
    {
        /// <summary>
        /// 广告平台种类
        /// </summary>
        public int ad_network;
        /// <summary>
        /// 广告id
        /// </summary>
        public string key;
        /// <summary>
        /// 优先级
        /// </summary>
        public int priority;
        /// <summary>
        /// 权重
        /// </summary>
        public int weight;
        public int key_style;

        /// <summary>
        /// Sets only network, key and priority; weight and key_style keep their default of 0.
        /// </summary>
        public AdKeyConfig(int network, string key, int priority)
        {
            ad_network = network;
            this.key = key;
            this.priority = priority;
        }

        /// <summary>
        /// Only codes 1 and 2 are recognised by these checks; any other code makes both return
        /// false.
        /// </summary>
        public bool IsFaceBook()
        {
            return ad_network == 1;
        }

        public bool IsAdmob()
        {
            return ad_network == 2;
        }

    }

}
