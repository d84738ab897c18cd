/*
 * Builds the game's fixed data when the scene starts and exposes it through one shared instance.
 * Awake runs a fixed sequence. It derives five more blocks of power item cards from the first
 * block. It expands a point table into 999 ascending point values and hands them to players from
 * the last index down. It reorders the tactic packages and turns them into a tiered, level-scaled
 * tactics array. It fills missing player tennis levels by linear interpolation and builds the
 * country sprite table from a UI panel. The static SpriteCountry lookups read that table through
 * instance, so they work only after Awake has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
public class Generation:MonoBehaviour
{
    /// <summary>
    /// Shared instance, assigned at the start of Awake; the static sprite lookups reach the
    /// generated data through it.
    /// </summary>
    public static Generation instance;
 
    public Staff[] staffs;
    /// <summary>
    /// Needs at least 999 entries: Awake writes point, country, original position and avatar into
    /// indices 998 down to 0, and later reads tennisLevel across the whole array.
    /// </summary>
    public Player[] players;
    /// <summary>
    /// Replaced in Awake by the tiered, scaled tactics built from packageTactics, so any value set
    /// before Awake is discarded.
    /// </summary>
    public Tactic[] tactics;
    public Tactic[] trapAndSpellCards;
    public int[] amountExpPerLevel;
    public float[] tennisLevelPlayers;
    /// <summary>
    /// Maps a point value (key) to how many players receive it (value); Awake expands it into the
    /// sorted point list. Example: key 4 with value 11 yields eleven players with 4 points.
    /// </summary>
    public Hashtable h;
    public AvatarInfo[] avatars;
    public GameObject selectCountryContentPanel;

    /// <summary>
    /// Rebuilt in Awake with one slot per Country enum value, so whatever is assigned before then
    /// is discarded.
    /// </summary>
    public Sprite[] countrySprites;
    public float[] endurance;
    public float[] recovery;
    /// <summary>
    /// Awake reorders this array and reads indices up to 23, so it needs at least 24 packages.
    /// </summary>
    public PackageOfTactics[] packageTactics;
    /// <summary>
    /// Indexes by the raw integer, so the value must lie inside the country sprite table built in
    /// Awake.
    /// </summary>
    public static Sprite SpriteCountry(int country)
    {
        return instance.countrySprites[country];
    }    
    /// <summary>
    /// Same lookup as the int overload, using the enum's underlying value as the index.
    /// </summary>
    public static Sprite SpriteCountry(Country country)
    {
        return instance.countrySprites[(int)country];
    }
    /// <summary>
    /// Needs at least 144 cards: Awake treats it as six blocks of 24 and replaces every card in
    /// blocks 1 to 5.
    /// </summary>
    public PowerItemCard[] powerItemCards;     
    public Sprite[] clubSprites;
    public Sprite[] spriteTrain;
    private void Awake()
    {

        Debug.Log("AW1");

        instance = this;
        for(int i = 0; i <= 5; i++)
        {
            for(int j = 0; j < 24; j++)
            {
                // Blocks run in order, so the card one block earlier at the same slot has already
                // been handled when a later block is built from it.
                if (i > 0)
                {
                    // The slot is replaced by a newly constructed card built from the card 24
                    // positions earlier.
                    powerItemCards[i * 24 + j] = new PowerItemCard(powerItemCards[(i - 1) * 24 + j]);
                }
                else
                {
                    // Only block 0 gets a cost set here: goldCost = amount1 * 5, so an amount1 of
                    // 3 gives 15.
                    powerItemCards[i * 24 + j].goldCost = powerItemCards[i * 24 + j].amount1 * 5;
                }
            }
        }

        h = new Hashtable();
        h.Add(1, 1);
        h.Add(2, 4);
        h.Add(3, 5);
        h.Add(4, 11);
        h.Add(5, 11);
        h.Add(6, 7);
        h.Add(7, 7);
        h.Add(8, 5);
        h.Add(9, 3);
        h.Add(10, 3);
        h.Add(11, 3);
        h.Add(12, 3);
        h.Add(13, 3);
        h.Add(14, 3);
        h.Add(15, 3);
        h.Add(16, 2);
        h.Add(17, 3);
        h.Add(18, 3);
        h.Add(19, 3);
        h.Add(20, 3);
        h.Add(21, 3);
        h.Add(22, 3);
        h.Add(23, 3);
        h.Add(24, 3);
        h.Add(25, 3);
        h.Add(26, 4);
        h.Add(27, 4);
        h.Add(28, 4);
        h.Add(29, 4);
        h.Add(30, 4);
        h.Add(31, 4);
        h.Add(32, 4);
        h.Add(33, 4);
        h.Add(34, 4);
        h.Add(35, 4);
        h.Add(36, 4);
        h.Add(37, 4);
        h.Add(38, 4);
        h.Add(39, 4);
        h.Add(40, 4);
        h.Add(41, 4);
        h.Add(42, 4);
        h.Add(43, 4);
        h.Add(44, 4);
        h.Add(45, 4);
        h.Add(46, 4);
        h.Add(47, 4);
        h.Add(48, 4);
        h.Add(49, 4);
        h.Add(50, 4);
        h.Add(51, 4);
        h.Add(52, 4);
        h.Add(53, 3);
        h.Add(54, 4);
        h.Add(55, 4);
        h.Add(56, 4);
        h.Add(57, 3);
        h.Add(58, 4);
        h.Add(59, 4);
        h.Add(60, 3);
        h.Add(61, 4);
        h.Add(62, 4);
        h.Add(63, 3);
        h.Add(64, 4);
        h.Add(65, 4);
        h.Add(66, 4);
        h.Add(67, 3);
        h.Add(68, 4);
        h.Add(69, 4);
        h.Add(70, 3);
        h.Add(71, 4);
        h.Add(72, 4);
        h.Add(73, 4);
        h.Add(74, 3);
        h.Add(75, 4);
        h.Add(76, 4);
        h.Add(77, 3);
        h.Add(78, 3);
        h.Add(79, 3);
        h.Add(80, 3);
        h.Add(81, 3);
        h.Add(82, 3);
        h.Add(83, 3);
        h.Add(84, 3);
        h.Add(85, 3);
        h.Add(86, 2);
        h.Add(87, 3);
        h.Add(88, 3);
        h.Add(89, 3);
        h.Add(90, 3);
        h.Add(91, 3);
        h.Add(92, 3);
        h.Add(93, 3);
        h.Add(94, 3);
        h.Add(95, 3);
        h.Add(96, 3);
        h.Add(97, 3);
        h.Add(98, 3);
        h.Add(99, 3);
        h.Add(100, 3);
        h.Add(101, 3);
        h.Add(102, 2);
        h.Add(103, 3);
        h.Add(104, 3);
        h.Add(105, 3);
        h.Add(106, 3);
        h.Add(107, 3);
        h.Add(108, 3);
        h.Add(109, 3);
        h.Add(110, 3);
        h.Add(111, 3);
        h.Add(112, 4);
        h.Add(113, 3);
        h.Add(114, 4);
        h.Add(115, 3);
        h.Add(116, 3);
        h.Add(117, 4);
        h.Add(118, 3);
        h.Add(119, 4);
        h.Add(120, 3);
        h.Add(121, 4);
        h.Add(122, 3);
        h.Add(123, 4);
        h.Add(124, 3);
        h.Add(125, 3);
        h.Add(126, 4);
        h.Add(127, 3);
        h.Add(128, 4);
        h.Add(129, 3);
        h.Add(130, 4);
        h.Add(131, 3);
        h.Add(132, 4);
        h.Add(133, 3);
        h.Add(134, 4);
        h.Add(135, 3);
        h.Add(136, 3);
        h.Add(137, 4);
        h.Add(138, 3);
        h.Add(139, 4);
        h.Add(140, 3);
        h.Add(141, 2);
        h.Add(142, 2);
        h.Add(143, 2);
        h.Add(144, 2);
        h.Add(145, 2);
        h.Add(146, 2);
        h.Add(147, 2);
        h.Add(148, 2);
        h.Add(149, 2);
        h.Add(150, 2);
        h.Add(151, 2);
        h.Add(152, 2);
        h.Add(153, 2);
        h.Add(154, 2);
        h.Add(155, 2);
        h.Add(156, 2);
        h.Add(157, 2);
        h.Add(158, 2);
        h.Add(159, 2);
        h.Add(160, 2);
        h.Add(161, 2);
        h.Add(162, 2);
        h.Add(163, 2);
        h.Add(164, 2);
        h.Add(165, 3);
        h.Add(166, 2);
        h.Add(167, 2);
        h.Add(168, 2);
        h.Add(169, 2);
        h.Add(170, 2);
        h.Add(171, 2);
        h.Add(172, 2);
        h.Add(173, 2);
        h.Add(174, 2);
        h.Add(175, 2);
        h.Add(176, 2);
        h.Add(177, 2);
        h.Add(178, 2);
        h.Add(179, 2);
        h.Add(180, 2);
        h.Add(181, 2);
        h.Add(182, 2);
        h.Add(183, 2);
        h.Add(184, 2);
        h.Add(185, 2);
        h.Add(186, 2);
        h.Add(187, 2);
        h.Add(188, 2);
        h.Add(189, 2);
        h.Add(190, 2);
        h.Add(191, 1);
        h.Add(192, 2);
        h.Add(193, 1);
        h.Add(194, 2);
        h.Add(195, 1);
        h.Add(196, 2);
        h.Add(197, 1);
        h.Add(198, 2);
        h.Add(199, 1);
        h.Add(200, 2);
        h.Add(201, 1);
        h.Add(202, 2);
        h.Add(203, 1);
        h.Add(204, 2);
        h.Add(205, 1);
        h.Add(206, 2);
        h.Add(207, 2);
        h.Add(208, 1);
        h.Add(209, 2);
        h.Add(210, 1);
        h.Add(211, 2);
        h.Add(212, 1);
        h.Add(213, 2);
        h.Add(214, 1);
        h.Add(215, 2);
        h.Add(216, 1);
        h.Add(217, 2);
        h.Add(218, 1);
        h.Add(219, 2);
        h.Add(220, 1);
        h.Add(221, 2);
        h.Add(222, 1);
        h.Add(223, 2);
        h.Add(224, 1);
        h.Add(225, 2);
        h.Add(226, 1);
        h.Add(227, 2);
        h.Add(228, 1);
        h.Add(229, 2);
        h.Add(230, 1);
        h.Add(231, 2);
        h.Add(232, 1);
        h.Add(233, 2);
        h.Add(234, 1);
        h.Add(235, 2);
        h.Add(236, 1);
        h.Add(237, 2);
        h.Add(238, 1);
        h.Add(239, 2);
        h.Add(240, 2);
        h.Add(241, 1);
        h.Add(242, 2);
        h.Add(243, 1);
        h.Add(244, 2);
        h.Add(245, 1);
        h.Add(246, 2);
        h.Add(247, 1);
        h.Add(248, 2);
        h.Add(249, 1);
        h.Add(250, 2);
        h.Add(251, 1);
        h.Add(252, 2);
        h.Add(253, 1);
        h.Add(254, 2);
        h.Add(255, 1);
        h.Add(256, 1);
        h.Add(257, 1);
        h.Add(258, 1);
        h.Add(260, 1);
        h.Add(261, 1);
        h.Add(262, 1);
        h.Add(263, 1);
        h.Add(264, 1);
        h.Add(265, 1);
        h.Add(267, 1);
        h.Add(268, 1);
        h.Add(269, 1);
        h.Add(270, 1);
        h.Add(271, 1);
        h.Add(272, 1);
        h.Add(273, 1);
        h.Add(275, 1);
        h.Add(276, 1);
        h.Add(277, 1);
        h.Add(278, 1);
        h.Add(279, 1);
        h.Add(280, 1);
        h.Add(281, 1);
        h.Add(283, 1);
        h.Add(284, 1);
        h.Add(285, 1);
        h.Add(286, 1);
        h.Add(287, 1);
        h.Add(288, 1);
        h.Add(290, 1);
        h.Add(291, 1);
        h.Add(292, 1);
        h.Add(293, 1);
        h.Add(294, 1);
        h.Add(295, 1);
        h.Add(296, 1);
        h.Add(298, 1);
        h.Add(299, 1);
        h.Add(300, 1);
        h.Add(301, 1);
        h.Add(302, 1);
        h.Add(303, 1);
        h.Add(304, 1);
        h.Add(306, 1);
        h.Add(307, 1);
        h.Add(308, 1);
        h.Add(309, 1);
        h.Add(310, 1);
        h.Add(311, 1);
        h.Add(313, 1);
        h.Add(314, 1);
        h.Add(315, 1);
        h.Add(316, 1);
        h.Add(317, 1);
        h.Add(318, 1);
        h.Add(319, 1);
        h.Add(321, 1);
        h.Add(322, 1);
        h.Add(323, 1);
        h.Add(324, 1);
        h.Add(325, 1);
        h.Add(326, 1);
        h.Add(327, 1);
        h.Add(329, 1);
        h.Add(330, 1);
        h.Add(331, 1);
        h.Add(332, 1);
        h.Add(333, 1);
        h.Add(334, 1);
        h.Add(336, 1);
        h.Add(337, 1);
        h.Add(338, 1);
        h.Add(339, 1);
        h.Add(340, 1);
        h.Add(341, 1);
        h.Add(342, 1);
        h.Add(344, 1);
        h.Add(345, 1);
        h.Add(346, 1);
        h.Add(347, 1);
        h.Add(348, 1);
        h.Add(349, 1);
        h.Add(350, 1);
        h.Add(352, 1);
        h.Add(353, 1);
        h.Add(354, 1);
        h.Add(355, 1);
        h.Add(356, 1);
        h.Add(357, 1);
        h.Add(359, 1);
        h.Add(360, 1);
        h.Add(361, 1);
        h.Add(362, 1);
        h.Add(363, 1);
        h.Add(364, 1);
        h.Add(365, 1);
        h.Add(367, 1);
        h.Add(368, 1);
        h.Add(369, 1);
        h.Add(370, 1);
        h.Add(373, 1);
        h.Add(377, 1);
        h.Add(380, 1);
        h.Add(383, 1);
        h.Add(386, 1);
        h.Add(390, 1);
        h.Add(393, 1);
        h.Add(396, 1);
        h.Add(399, 1);
        h.Add(403, 1);
        h.Add(406, 1);
        h.Add(409, 1);
        h.Add(412, 1);
        h.Add(416, 1);
        h.Add(419, 1);
        h.Add(422, 1);
        h.Add(425, 1);
        h.Add(429, 1);
        h.Add(432, 1);
        h.Add(435, 1);
        h.Add(438, 1);
        h.Add(442, 1);
        h.Add(445, 1);
        h.Add(448, 1);
        h.Add(451, 1);
        h.Add(455, 1);
        h.Add(458, 1);
        h.Add(461, 1);
        h.Add(464, 1);
        h.Add(468, 1);
        h.Add(471, 1);
        h.Add(474, 1);
        h.Add(477, 1);
        h.Add(481, 1);
        h.Add(484, 1);
        h.Add(487, 1);
        h.Add(490, 1);
        h.Add(494, 1);
        h.Add(497, 1);
        h.Add(500, 1);
        h.Add(503, 1);
        h.Add(507, 1);
        h.Add(510, 1);
        h.Add(513, 1);
        h.Add(516, 1);
        h.Add(520, 1);
        h.Add(523, 1);
        h.Add(526, 1);
        h.Add(529, 1);
        h.Add(533, 1);
        h.Add(536, 1);
        h.Add(539, 1);
        h.Add(542, 1);
        h.Add(546, 1);
        h.Add(549, 1);
        h.Add(552, 1);
        h.Add(555, 1);
        h.Add(559, 1);
        h.Add(562, 1);
        h.Add(565, 1);
        h.Add(568, 1);
        h.Add(572, 1);
        h.Add(575, 1);
        h.Add(578, 1);
        h.Add(581, 1);
        h.Add(585, 1);
        h.Add(588, 1);
        h.Add(591, 1);
        h.Add(594, 1);
        h.Add(598, 1);
        h.Add(601, 1);
        h.Add(604, 1);
        h.Add(607, 1);
        h.Add(611, 1);
        h.Add(614, 1);
        h.Add(617, 1);
        h.Add(620, 1);
        h.Add(624, 1);
        h.Add(627, 1);
        h.Add(630, 1);
        h.Add(633, 1);
        h.Add(637, 1);
        h.Add(640, 1);
        h.Add(643, 1);
        h.Add(646, 1);
        h.Add(650, 1);
        h.Add(653, 1);
        h.Add(656, 1);
        h.Add(659, 1);
        h.Add(663, 1);
        h.Add(666, 1);
        h.Add(669, 1);
        h.Add(672, 1);
        h.Add(676, 1);
        h.Add(679, 1);
        h.Add(682, 1);
        h.Add(685, 1);
        h.Add(689, 1);
        h.Add(692, 1);
        h.Add(695, 1);
        h.Add(702, 1);
        h.Add(708, 1);
        h.Add(715, 1);
        h.Add(722, 1);
        h.Add(728, 1);
        h.Add(735, 1);
        h.Add(742, 1);
        h.Add(749, 1);
        h.Add(755, 1);
        h.Add(762, 1);
        h.Add(769, 1);
        h.Add(775, 1);
        h.Add(782, 1);
        h.Add(789, 1);
        h.Add(795, 1);
        h.Add(802, 1);
        h.Add(809, 1);
        h.Add(816, 1);
        h.Add(822, 1);
        h.Add(829, 1);
        h.Add(836, 1);
        h.Add(842, 1);
        h.Add(849, 1);
        h.Add(856, 1);
        h.Add(862, 1);
        h.Add(869, 1);
        h.Add(876, 1);
        h.Add(883, 1);
        h.Add(889, 1);
        h.Add(896, 1);
        h.Add(903, 1);
        h.Add(909, 1);
        h.Add(916, 1);
        h.Add(923, 1);
        h.Add(929, 1);
        h.Add(936, 1);
        h.Add(943, 1);
        h.Add(950, 1);
        h.Add(956, 1);
        h.Add(963, 1);
        h.Add(970, 1);
        h.Add(976, 1);
        h.Add(983, 1);
        h.Add(990, 1);
        h.Add(997, 1);
        h.Add(1003, 1);
        h.Add(1010, 1);
        h.Add(1017, 1);
        h.Add(1023, 1);
        h.Add(1030, 1);
        h.Add(1056, 1);
        h.Add(1083, 1);
        h.Add(1109, 1);
        h.Add(1136, 1);
        h.Add(1162, 1);
        h.Add(1189, 1);
        h.Add(1215, 1);
        h.Add(1242, 1);
        h.Add(1268, 1);
        h.Add(1295, 1);
        h.Add(1321, 1);
        h.Add(1348, 1);
        h.Add(1375, 1);
        h.Add(1400, 1);
        h.Add(1425, 1);
        h.Add(1455, 1);
        h.Add(1480, 1);
        h.Add(1505, 1);
        h.Add(1535, 1);
        h.Add(1560, 1);
        h.Add(1585, 1);
        h.Add(1615, 1);
        h.Add(1640, 1);
        h.Add(1665, 1);
        h.Add(1690, 1);
        h.Add(1790, 1);
        h.Add(1890, 1);
        h.Add(1990, 1);
        h.Add(2085, 1);
        h.Add(2185, 1);
        h.Add(2285, 1);
        h.Add(2385, 1);
        h.Add(2480, 1);
        h.Add(2580, 1);
        h.Add(2680, 1);
        h.Add(2990, 1);
        h.Add(3300, 1);
        h.Add(3615, 1);
        h.Add(3925, 1);
        h.Add(4240, 1);
        h.Add(4550, 1);
        h.Add(4860, 1);
        h.Add(5675, 1);
        h.Add(6485, 1);
        h.Add(7295, 1);
        h.Add(8105, 1);
        h.Add(9835, 1);
        h.Add(11560, 1);
        h.Add(14440, 1);
        int counter = 0;
        int[] new_arr = new int[999];
        // Writes each key as many times as its count says. Hashtable enumeration does not follow
        // key order, so the array is sorted afterwards. The counts must total at most 999 or the
        // write runs past the array; any shortfall leaves zeros, which the sort puts first.
        foreach (DictionaryEntry var in h)
        {
            
            for (int ib = 1; ib <= (int)var.Value; ib++)
            {
                // counter carries across entries, so the keys are packed one after another with no
                // gaps.
                new_arr[counter++] = (int)var.Key;
            }
        }
        Debug.Log("AW12");
        List<int> list = new List<int>(new_arr);
        // Ascending sort, so new_arr[998] always holds the largest point value.
        list.Sort(delegate (int p1, int p2) {
            return p1.CompareTo(p2);
        });
        new_arr = list.ToArray();
      
        // Fills players from the end backwards: new_arr[j] goes to players[998 - j], so the
        // smallest value lands at index 998 and the largest (14440 in the table) at index 0.
        // Country is a random int from 0 to 199, since the int Range excludes its maximum.
        for (int j = 0; j < new_arr.Length; j++)
        {
            players[998 - j].country = (Country)UnityEngine.Random.Range(0, 200);
            players[998 - j].point = new_arr[j];
            players[998 - j].orginalPosition = 998 - j;
            // Every generated player gets the same default male avatar, stored in its encoded
            // string form.
            AvatarInfo aif = new AvatarInfo();
            aif.SetDefaultMale();
            players[998 - j].encodedAvatar = this.EncodeAvatar(aif);
          
        }
        Debug.Log("AW3");
        LinkedList<Tactic> completeListTactic = new LinkedList<Tactic>();
        // Rotates packages 9..19 left by one: the package at 9 moves to 19, and 10..19 each move
        // down one.
        for(int i = 9; i < 19; i++)
        {
            PackageOfTactics tmp = packageTactics[i];
            packageTactics[i] = packageTactics[i + 1];
            packageTactics[i + 1] = tmp;
        }
        // Moves the package now at 20 down to 6 and shifts 6..19 up by one. This loop works on the
        // previous loop's result, so the four loops must stay in this order.
        for (int i = 19; i >= 6; i--)
        {
            PackageOfTactics tmp = packageTactics[i];
            packageTactics[i] = packageTactics[i + 1];
            packageTactics[i + 1] = tmp;
        }
        // Moves the package at 21 to 13, shifting 13..20 up by one.
        for (int i = 20; i >= 13; i--)
        {
            PackageOfTactics tmp = packageTactics[i];
            packageTactics[i] = packageTactics[i + 1];
            packageTactics[i + 1] = tmp;
        }
        // Moves the package at 22 to 20, shifting 20..21 up by one; reading index 22 needs at
        // least 23 packages.
        for(int i= 21; i>=20; i--)
        {
            PackageOfTactics tmp = packageTactics[i];
            packageTactics[i] = packageTactics[i + 1];
            packageTactics[i + 1] = tmp;
        }

        // Copies each package's names and training requirements onto all of its tactics. It then
        // sets training levels from the tactic's tier j and the package's position i after the
        // reordering, so moving packages changes their levels.
        for(int i = 0; i < packageTactics.Length; i++)
        {
            for(int j = 0; j < packageTactics[i].tactics.Length; j++)
            {
                packageTactics[i].tactics[j].nameTactic = packageTactics[i].mapToTactic;
                packageTactics[i].tactics[j].nameCoutnerTactic = packageTactics[i].mapToCoutnerTactic;
                packageTactics[i].tactics[j].requireTrain1 = packageTactics[i].requiredTrain1;
                packageTactics[i].tactics[j].requireTrain2 = packageTactics[i].requiredTrain2;
                // Tiers 0 to 6 start at 3, 5, 9, 13, 17, 21 and 24; any tier from 7 up falls back
                // to 3.
                int startLevel = 3;
                if (j == 1) startLevel = 5;
                else if (j == 2) startLevel = 9;
                else if (j == 3) startLevel = 13;
                else if (j == 4) startLevel = 17;
                else if (j == 5) startLevel = 21;
                else if (j == 6) startLevel = 24;

                if (j >= 0)
                {
                    // Offsets by package index: i % 4 - 2 gives -2..1 and i % 3 - 1 gives -1..1.
                    // Example: package 5 at tier 2 gives 9 - 1 = 8 and 9 + 1 = 10.
                    packageTactics[i].tactics[j].required1TrainLevel = startLevel + (i % 4 - 2);
                    packageTactics[i].tactics[j].required2TrainLevel = startLevel + (i % 3 - 1);
                }

            }
        }
        // Collects copies tier by tier: the first tactic of packages 0..23, then the second of
        // each, and so on up to tier 6. Packages with fewer tactics are skipped, and packages past
        // index 23 are not read here.
        for(int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 24; j++)
            {
                if (i < packageTactics[j].tactics.Length)
                {
                    // The resets and scaling below act on this newly constructed tactic, which is
                    // what the tactics array ends up holding. Its unfavorable vectors start at (0,
                    // 0), so the later scaling leaves them at zero.
                    Tactic newT = new Tactic(packageTactics[j].tactics[i]);
                    newT.unfavorableMe = new Vector2Int();
                    newT.unfavorableOpponent = new Vector2Int();
                    completeListTactic.AddLast(newT);
                }
            }
        }    

        // Drains the list from its head, so tactics keeps the tier-then-package order.
        tactics = new Tactic[completeListTactic.Count];
        for(int i = 0; i < tactics.Length; i++)
        {
            tactics[i] = completeListTactic.First.Value;
            completeListTactic.RemoveFirst();

            tactics[i].defaultDuration += 40;
            tactics[i].favorableDuration += 40;
            tactics[i].unfavorableDuration += 40;

            // Multiplies every effect vector by level + 1, after each duration has been lengthened
            // by 40. Example: level 2 and defaultMe (3, 1) give (9, 3).
            tactics[i].defaultMe    = new Vector2Int(((int)tactics[i].level + 1) * tactics[i].defaultMe.x, ((int)tactics[i].level + 1) * tactics[i].defaultMe.y);
            tactics[i].favorableMe  = new Vector2Int(((int)tactics[i].level + 1) * tactics[i].favorableMe.x, ((int)tactics[i].level + 1) * tactics[i].favorableMe.y);
            tactics[i].unfavorableMe= new Vector2Int(((int)tactics[i].level + 1) * tactics[i].unfavorableMe.x, ((int)tactics[i].level + 1) * tactics[i].unfavorableMe.y);
            tactics[i].defaultOpponent  = new Vector2Int(((int)tactics[i].level + 1) * tactics[i].defaultOpponent.x, ((int)tactics[i].level + 1) * tactics[i].defaultOpponent.y);
            tactics[i].favorableOpponent= new Vector2Int(((int)tactics[i].level + 1) * tactics[i].favorableOpponent.x, ((int)tactics[i].level + 1) * tactics[i].favorableOpponent.y);
            tactics[i].unfavorableOpponent = new Vector2Int(((int)tactics[i].level + 1) * tactics[i].unfavorableOpponent.x, ((int)tactics[i].level + 1) * tactics[i].unfavorableOpponent.y);

        }



        // Collects players with a known (non-zero) tennis level, from the last index down. The
        // head of each list is therefore the next known player at or below the current walk
        // position.
        LinkedList<int> listIndexPlayer = new LinkedList<int>();
        LinkedList<float> listPointPlayer = new LinkedList<float>();
        for (int i = players.Length - 1; i >= 0; i--)
        {
            if (players[i].tennisLevel != 0) { 
                listPointPlayer.AddLast(players[i].tennisLevel);
                listIndexPlayer.AddLast(i);
            }
        }
        // Fills each zero level by stepping linearly from the value at index i + 1 toward the next
        // known level at a lower index. Example: with 2 at index 10 and 5 at index 7, index 9 gets
        // (5 - 2) / 3 + 2 = 3, then index 8 gets (5 - 3) / 2 + 3 = 4.
        for (int i = players.Length - 1; i >= 0; i--)
        {
            if (players[i].tennisLevel == 0)
            {
                // Requires the last player to have a non-zero level, otherwise i + 1 is out of
                // range. It also needs a known level at some lower index. The denominator i + 1 -
                // k is the remaining distance to that known index k.
                players[i].tennisLevel = (listPointPlayer.First.Value - players[i + 1].tennisLevel) / (-listIndexPlayer.First.Value + i + 1) + players[i + 1].tennisLevel;
            }
            else
            {
                // A known player has been passed, so it is dropped from the head of both lists to
                // expose the next one.
                listIndexPlayer.RemoveFirst();
                listPointPlayer.RemoveFirst();
            }    
        }

        countrySprites = new Sprite[Enum.GetValues(typeof(Country)).Length];



        // Reads seven groups under the panel and skips child 0 of each. Every other child must
        // carry both a SelectCountry and an Image. If two children name the same country, the
        // later one wins.
        for(int i = 0; i <= 6; i++)
        {
            for (int j = 1; j < this.selectCountryContentPanel.transform.GetChild(i).childCount; j++)
            {
                countrySprites[(int)selectCountryContentPanel.transform.GetChild(i).GetChild(j).GetComponent<SelectCountry>().country] = selectCountryContentPanel.transform.GetChild(i).GetChild(j).GetComponent<Image>().sprite;
            }
        }

        // Unfilled countries fall back to the sprite at index 56. That works only if slot 56 was
        // filled from the panel; otherwise the fallback is null too.
        for (int i = 0; i < countrySprites.Length; i++)
        {
            if (countrySprites[i] == null)
            {
                countrySprites[i] = countrySprites[56];
            }
        }
        Debug.Log(countrySprites.Length + " COUNTRY SPRITE LENGTH!");
    }



    void Update()
    {
        
    }

    /// <summary>
    /// Builds a space-separated string: "1" or "0" for iF, then idF (or "--" when iF is false),
    /// then sexType as an integer, then the 28 remaining fields in fixed order, each in its default
    /// string form. Example: an avatar with iF false starts "0 -- ". Any reader must take the
    /// fields in exactly this order.
    /// </summary>
    public string EncodeAvatar(AvatarInfo avt)
    {
        string rs = "";
        if (avt.iF) rs = "1";
        else rs = "0";

        if (avt.iF) rs = rs + " " + avt.idF; else rs = rs + " " + "--";
        rs = rs + " " + ((int)avt.sexType);

        rs = rs + " " + (avt.f);
        rs = rs + " " + (avt.fC);
        rs = rs + " " + (avt.h);
        rs = rs + " " + (avt.hC);
        rs = rs + " " + (avt.e);
        rs = rs + " " + (avt.eC);
        rs = rs + " " + (avt.eb);
        rs = rs + " " + (avt.ebC);
        rs = rs + " " + (avt.n);
        rs = rs + " " + (avt.nC);
        rs = rs + " " + (avt.m);
        rs = rs + " " + (avt.mC);
        rs = rs + " " + (avt.fH);
        rs = rs + " " + (avt.fHC);
        rs = rs + " " + (avt.j);
        rs = rs + " " + (avt.jC);
        rs = rs + " " + (avt.ha);
        rs = rs + " " + (avt.haC);
        rs = rs + " " + (avt.s);
        rs = rs + " " + (avt.sC);
        rs = rs + " " + (avt.nL);
        rs = rs + " " + (avt.nLC);
        rs = rs + " " + (avt.er);
        rs = rs + " " + (avt.erC);
        rs = rs + " " + (avt.nT);
        rs = rs + " " + (avt.nTC);
        rs = rs + " " + (avt.fT);
        rs = rs + " " + (avt.fTC);

        return rs;
    }    

}
