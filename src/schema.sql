-- The game service's MariaDB tables; list and object columns hold JSON.
create table if not exists account (uid bigint primary key, username varchar(64), ip varchar(64));
create table if not exists playerinfo (uid bigint primary key, name varchar(32), icon int, title int, vip int, gold int, diamond int, rechargeDiamond int,
    physical int, newGuide int, renameCount int, rGold int, bibi bool, gumuId int, oldGuMuId int, lootedGuMuId int, dailyLootedCount int,
    jinBi int, yinBi int, tongBi int, lootJinBi int, lootYinBi int, lootTongBi int, lootedJinBi int, lootedYinBi int, lootedTongBi int);
create table if not exists activityinfo (uid bigint primary key, goldSpent int, diamondSpent int, spentAmount int, rechargeGift int, rechargeGiftState int,
    dailyRecharge int, gifPackState int, spentGifState int, chineseValentineState text, acBattleCount int, acBattleBuyCount int, disRecharge int,
    weeklyRechargeCount int, fesLimitGif int, diamondSpendMulti int, disRechargeState text, diamondSpendMultiState text, rechargeRewardCount int,
    firstRechargeAgain int, fesFreeId int, tenGetTicket int, tenGetmess int, comeback int, limitboss int, fesFreeTime datetime, trials text, bingo text,
    skyMini text, Halloween text, Xmas text, ProgressCamp text);
create table if not exists pvpdata (uid bigint primary key, Division int, DivisionCount int);
create table if not exists pet (uid bigint primary key, petList text, equipPetList text, unlockPet text);
create table if not exists playerserverdata (uid bigint primary key, killBossCount int, states text, guMuStates text, limitedTypes text, items text,
    daily text, quests text, battleItems text, mysteryShop text,
    level int, battle int, expedition int, expeditionTime datetime, chapters text, autoFight text, skyIsland text,
    heroes text, equips text, skins text, wenZhang text, wenZhangSkin int, runeLevels text, comboLevels text, comboGrades text,
    therions text, therion int, ship text,
    friends text, notices text, physicals text, pvpMatch text, pvpRecords text, boss bool, chests text, locksmiths text, boxGold int, boxExp int, boxLevel int, towerInfo text);
create table if not exists mail (uid bigint, id int, state int, title varchar(128), content text, items text, time datetime, primary key (uid, id));
create table if not exists mailqueue (id int auto_increment primary key, uid bigint, title varchar(128), content text, items text, state int default 0);
create table if not exists recharge (id bigint auto_increment primary key, uid bigint, money int, addDiamond int, lastDiamond int, state int default 0);
create table if not exists activity (id int auto_increment primary key, type int, level int default 0, beginTime datetime, endTime datetime, state int default 0);
create table if not exists systemnotice (id int auto_increment primary key, content text, beginTime datetime, `loop` int, duration int, state int default 0);
create table if not exists ban (type int, value varchar(64));
create table if not exists global (id int primary key, resetNum int, pvpSeasonDays int);
insert ignore into global values (1, 0, 0);
create table if not exists operationlog (id int auto_increment primary key, userType int, uid bigint, operation int, content varchar(64), oldValue int,
    value int, newValue int, param1 varchar(64), param2 varchar(64), time datetime);
create table if not exists guild (id int primary key, name varchar(64), donateCount int, members text);
create table if not exists home (uid bigint primary key, battleCount int);
create table if not exists auction (id int primary key, uid bigint, type int, price int, count int);
